/*
 * Reads and writes an XML project item through its editor text buffer rather than the file: Load
 * parses the full text with external resolution off, Update replaces the full text with a
 * serialised XmlDocument, and Save writes the item only when it is dirty.
 */
using EnvDTE;
using System;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;


namespace ZenreTra.Sdk.Addin.Model
{
	internal class VSConfig
	{
		ProjectItem config;
		internal VSConfig(ProjectItem config)
		{
			this.config = config; 
		}

		public void Update(XmlDocument doc)
		{
			config.Open(Constants.vsViewKindPrimary);
			TextDocument td = (TextDocument)config.Document.Object("TextDocument");
			EditPoint ep1 = td.StartPoint.CreateEditPoint();
			EditPoint ep2 = td.EndPoint.CreateEditPoint();
			StringBuilder outString = new StringBuilder();
			StringWriter stringWriter = new StringWriter(outString);
			// If the document has an XML declaration, saving through a StringWriter writes the
			// writer's UTF-16 encoding into it.
			doc.Save(stringWriter);
			// remove encoding information
			outString.Replace(" encoding=\"utf-16\"","");
			ep1.ReplaceText(ep2,outString.ToString(),0);
		}

		public void Save()
		{
			if (config.IsDirty == true)
				config.Save(String.Empty);
		}

		public XmlDocument Load()
		{
			config.Open(Constants.vsViewKindPrimary);
			TextDocument td = (TextDocument)config.Document.Object("TextDocument");
			string forXML = td.StartPoint.CreateEditPoint().GetText(td.EndPoint);
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(forXML);
			return doc;
		}
	}
}
