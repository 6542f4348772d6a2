/*
 * Holds five on/off settings and reads them from the registry. LoadFromRegistry leaves the
 * instance it is called on untouched and returns a new Prefs. Each flag comes from its own value
 * under Constants.RegistryRoot and is turned into a bool by Parser.GetBoolValue, with false as the
 * fallback.
 */
using RENROZA.OutlookDrop.Common.Utils;

namespace RENROZA.OutlookDrop.Preferences
{
	public class Prefs
	{
		/// <summary>
		/// The backing fields start false, so a Prefs built with new reports every setting off
		/// until one is assigned.
		/// </summary>
		internal bool SettingOneValue = false;
		internal bool SettingTwoValue = false;
		internal bool SettingThreeValue = false;
		internal bool SettingFourValue = false;
		internal bool SettingFiveValue = false;

		internal bool SettingOne
		{
			set { SettingOneValue = value; }
			get { return SettingOneValue; }
		}
		internal bool SettingTwo
		{
			set { SettingTwoValue = value; }
			get { return SettingTwoValue; }
		}
		internal bool SettingThree
		{
			set { SettingThreeValue = value; }
			get { return SettingThreeValue; }
		}
		internal bool SettingFour
		{
			set { SettingFourValue = value; }
			get { return SettingFourValue; }
		}
		internal bool SettingFive
		{
			set { SettingFiveValue = value; }
			get { return SettingFiveValue; }
		}

		/// <summary>
		/// Must be called on an existing instance, yet its result does not depend on that instance.
		/// </summary>
		internal Prefs LoadFromRegistry()
		{
			Prefs result = new Prefs();
			result.SettingOne = Parser.GetBoolValue(Registry.GetRegistry(Constants.chkNotification, Constants.RegistryRoot), false);
			result.SettingTwo = Parser.GetBoolValue(Registry.GetRegistry(Constants.checkAllEmail, Constants.RegistryRoot), false);
			result.SettingThree = Parser.GetBoolValue(Registry.GetRegistry(Constants.addAsCompany, Constants.RegistryRoot), false);
			result.SettingFour = Parser.GetBoolValue(Registry.GetRegistry(Constants.addAsContact, Constants.RegistryRoot), false);
			result.SettingFive = Parser.GetBoolValue(Registry.GetRegistry(Constants.replaceEmailAddress, Constants.RegistryRoot), false);

			return result;
		}
	}
}
