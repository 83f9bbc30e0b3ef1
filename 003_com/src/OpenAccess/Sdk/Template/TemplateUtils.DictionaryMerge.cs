using System;
using System.Collections;
using System.IO;
using System.Text;

namespace OpenAccess.Sdk.Template
{
	/// <summary>
	/// The System.Collections forms of templateMerge, moved here from the other copy of this class
	/// (used by ObjectIdentity).
	/// </summary>
	public partial class TemplateUtils
	{
		/// <summary>
		/// UTF-8 without a byte order mark: a mark written into the stream would end up inside
		/// the merged text (Encoding.Default writes one where it is UTF-8).
		/// </summary>
		private static readonly Encoding TEXT_ENCODING = new UTF8Encoding(false);

		/*throws Exception*/
		public static System.String templateMerge(System.String templateDir, System.String templateDescr, IDictionary data)
		{
			System.IO.MemoryStream outputStream = new System.IO.MemoryStream();
			TemplateUtils.templateMerge(templateDir, templateDescr, data, outputStream);
			// The encoding must match the one the writer below uses, or non-ASCII text is garbled.
			System.String result = TEXT_ENCODING.GetString(outputStream.ToArray());
			return result;
		}
		
		/*throws Exception*/
		public static void templateMerge(System.String templateDir, System.String templateDescr, IDictionary data, System.IO.Stream outputStream)
		{
			System.String templateFile = TemplateUtils.getTemplateFile(templateDir, templateDescr);
			// This adds a "null" key to the caller's own dictionary.
			data["null"] = null;
			Template template = new Template(templateDir + "/" + templateFile);
			java.util.Properties extraMapping = getExtraMapping(templateDir);
			IDictionary dataClone = new Hashtable();
			System.Collections.IEnumerator entries = data.GetEnumerator();
			while (entries.MoveNext())
			{
				DictionaryEntry entry = (DictionaryEntry) entries.Current;
				// Each string value containing "$" is rewritten through the type mapping before
				// the merge; Add throws on duplicate keys, but the source keys are already unique.
				dataClone.Add(entry.Key, replace((System.Object) entry.Value, extraMapping));
			}
			StreamWriter writer = null;
			try
			{
				writer = new StreamWriter(outputStream, TEXT_ENCODING);
				if (template != null)
				{
					template.merge(dataClone, writer);
				}
				writer.Flush();
			}
			finally
			{
				try
				{
					// Closing the writer also closes outputStream; the MemoryStream overload reads
					// it with ToArray, which still works after close.
					writer.Close();
				}
				catch (System.IO.IOException)
				{
					/* ignore */
				}
			}
		}
	}
}
