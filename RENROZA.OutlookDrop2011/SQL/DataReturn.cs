/*
 * Carries the outcome of a database call: a result table, a success flag and an error message,
 * each behind a property that reads and writes its field.
 */
namespace RENROZA.OutlookDrop.SQL {
	using System.Data;
	using System.Windows.Forms;
	
	public class DataReturn {
		
		internal DataTable ResultTable;		// = null
		
		internal bool IsSucceeded;		// = false
		
		internal string ErrorText;		// = null
		
		internal DataTable Table {
			get {
				return ResultTable;
			}
			set {
				ResultTable = value;
			}
		}
		
		internal bool Succeeded {
			get {
				return IsSucceeded;
			}
			set {
				IsSucceeded = value;
			}
		}
		
		internal string ErrorMessage {
			get {
				return ErrorText;
			}
			set {
				ErrorText = value;
			}
		}
	}
}
