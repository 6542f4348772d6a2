using System;
using System.IO;

using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;

using a;

using RENROZA.OutlookDrop.Outlook;

namespace RENROZA.OutlookDrop.ACT
{
	/// <summary>
	/// Records one saved file as a row of the custom entity under a record. The four tabs share it.
	/// </summary>
	internal static class AttachmentStore
	{
		/// <summary>
		/// The row keeps the path, the file name as subject and the time of the drop. A .msg file
		/// also gives its mail fields, read only when the tab found Outlook (reader not null).
		/// </summary>
		internal static void Attach( CustomSubEntityManager<CSE_CLASS> manager, MutableEntity parent, string path, FieldNameType nameType, MsgFileReader reader )
		{
			CSE_CLASS row = manager.CreateCustomEntity( parent );
			row.Fields[ StringTable.Lookup( 57 ), nameType ] = path;
			row.Fields[ StringTable.Lookup( 58 ), nameType ] = Path.GetFileName( path );
			row.Fields[ StringTable.Lookup( 186 ), nameType ] = DateTime.Now;

			if( reader != null && string.Equals( Path.GetExtension( path ), ".msg", StringComparison.OrdinalIgnoreCase ) )
			{
				MailSummary mail = reader.ReadMessage( path );
				row.Fields[ StringTable.Lookup( 187 ), nameType ] = mail.SentOn;
				row.Fields[ StringTable.Lookup( 188 ), nameType ] = mail.SenderAddress;
				row.Fields[ StringTable.Lookup( 189 ), nameType ] = mail.Recipients;
				row.Fields[ StringTable.Lookup( 83 ), nameType ] = mail.Subject;
				row.Fields[ StringTable.Lookup( 190 ), nameType ] = mail.Body;
			}

			row.Update();
		}
	}
}
