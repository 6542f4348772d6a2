/*
 * Holds five on/off options read from the registry. Each option is a plain field behind a property
 * that reads and writes it.
 */
namespace RENROZA.OutlookDrop.Preferences {
	using System.Windows.Forms;
	using RENROZA.OutlookDrop.Common.Utils;

	public class Prefs {
		internal bool RegistryFlagOneValue;		// = false
		
		internal bool RegistryFlagTwoValue;		// = false
		
		internal bool RegistryFlagThreeValue;		// = false
		
		internal bool RegistryFlagFourValue;		// = false
		
		internal bool RegistryFlagFiveValue;		// = false
		
		internal bool RegistryFlagOne {
			get {
				return RegistryFlagOneValue;
			}
			set {
				RegistryFlagOneValue = value;
			}
		}
		
		internal bool RegistryFlagTwo {
			get {
				return RegistryFlagTwoValue;
			}
			set {
				RegistryFlagTwoValue = value;
			}
		}
		
		internal bool RegistryFlagThree {
			get {
				return RegistryFlagThreeValue;
			}
			set {
				RegistryFlagThreeValue = value;
			}
		}
		
		internal bool RegistryFlagFour {
			get {
				return RegistryFlagFourValue;
			}
			set {
				RegistryFlagFourValue = value;
			}
		}
		
		internal bool RegistryFlagFive {
			get {
				return RegistryFlagFiveValue;
			}
			set {
				RegistryFlagFiveValue = value;
			}
		}
		
		/// <summary>
		/// Builds a new Prefs in which each flag comes from one status key paired with "Contact",
		/// passed to Parser.GetBoolValue with false as its second argument. One reads
		/// NewBlacklistedDomains.Status, Two AddEmailAddress.Status, Three
		/// AddImportAddressBooks.Status, Four AddFax.Status and Five AddPhone.Status. The values go
		/// on the returned object, not on the instance it is called on.
		/// </summary>
		internal Prefs LoadFromRegistry() {
			Prefs prefs = new Prefs();
			prefs.RegistryFlagOne = Parser.GetBoolValue(Registry.GetRegistry("NewBlacklistedDomains.Status", "Contact"), false);
			prefs.RegistryFlagTwo = Parser.GetBoolValue(Registry.GetRegistry("AddEmailAddress.Status", "Contact"), false);
			prefs.RegistryFlagThree = Parser.GetBoolValue(Registry.GetRegistry("AddImportAddressBooks.Status", "Contact"), false);
			prefs.RegistryFlagFour = Parser.GetBoolValue(Registry.GetRegistry("AddFax.Status", "Contact"), false);
			prefs.RegistryFlagFive = Parser.GetBoolValue(Registry.GetRegistry("AddPhone.Status", "Contact"), false);
			return prefs;
		}
	}
}
