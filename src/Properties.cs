/*
 * Loads the direct children of the root config element of Config.xml, opened from the current
 * working directory, into a hashtable keyed by element name. It returns them as strings, ints or
 * bools, falling back to a default when needed, and writes the whole table back out. The
 * constructor reads everything at once, so values changed with SetProperty stay only in memory
 * until SaveProperty rewrites the file from the table.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Collections;
using System.Xml.XPath;
using System.Security;

namespace WordReminder
{
	/// <summary>
	/// 读取XML，内部维护一个Hashtable，属性名为key，值为value
	/// 外部调用Properties.SetProperty(string name,string propertyValue)来修改值
	/// 外部调用Properties.GetProperty()来读取XML中的值
	/// 当修改完所有的值之后，调用SaveProperty()方法写入XML
	/// </summary>
	public class Properties
	{
		//存储属性的哈希表
		private Hashtable propertyTable;

		public Properties()
		{
			this.propertyTable = new Hashtable();

			// A missing Config.xml throws here, before the try block, so construction fails
			// outright.
			FileStream fileStream = new FileStream("Config.xml",FileMode.Open,FileAccess.Read);
			XmlTextReader xmlReader = new XmlTextReader(fileStream);
			try
			{
				// With no resolver, DTDs and external entities that the file refers to are not
				// fetched.
				xmlReader.XmlResolver = null;
				XPathDocument xpathDocument = new XPathDocument(xmlReader);
				XPathNavigator xpathNav = xpathDocument.CreateNavigator();
				XPathNodeIterator xpathNdeIte = xpathNav.Select("/config/*");
			
				while(xpathNdeIte.MoveNext())
				{
					// The value is the element's full text content; a repeated element name makes
					// Add throw, which aborts construction.
					propertyTable.Add(xpathNdeIte.Current.Name,xpathNdeIte.Current.Value);
				}
			}
			finally
			{
				xmlReader.Close();
				fileStream.Close();
			}
		}

		//根据名字获取XML中某个属性的值
		public string GetProperty(string name)
		{
			return (string)this.propertyTable[name];
		}
		public int GetProperty(string name,int defaultValue)
		{
			if(!this.propertyTable.ContainsKey(name))
			{
				return defaultValue;
			}
			string valueStr = (string)this.propertyTable[name];
			int value=defaultValue;
			try
			{
				// Text that does not parse, such as "12a", falls back to defaultValue instead of
				// throwing.
				value = int.Parse(valueStr);
			}
			catch(Exception )
			{
				return defaultValue;
			}
			return value;
		}

		public bool GetProperty(string name,bool defaultValue)
		{
			if(!this.propertyTable.ContainsKey(name))
			{
				return defaultValue;
			}
			string valueStr = (string)this.propertyTable[name];
			bool value = defaultValue;
			try
			{
				// bool.Parse accepts only true or false, in any case, so "1" or "yes" yields
				// defaultValue.
				value = bool.Parse(valueStr);
			}
			catch(Exception)
			{
				return defaultValue;
			}
			return value;
		}

		public string GetProperty(string name,string defaultValue)
		{
			if(!this.propertyTable.ContainsKey(name))
			{
				return defaultValue;
			}
			return (string)this.propertyTable[name];
		}

		//修改某个属性的值
		public void SetProperty(string name,string propertyValue)
		{
			if(this.propertyTable.ContainsKey(name))
			{
				this.propertyTable.Remove(name);
			}
			this.propertyTable.Add(name,propertyValue);
		}

		//存储XML配置文件
		public void SaveProperty()
		{
			FileStream fileStream = new FileStream("Config.xml",FileMode.Create,FileAccess.Write);
			StreamWriter sWriter = new StreamWriter(fileStream);
			sWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?> ");
			sWriter.WriteLine("<config>");

			//遍历哈希表，存储
			foreach(string nodeName in propertyTable.Keys)
			{
				// Element order in the rewritten file follows Hashtable enumeration, not the order
				// in the original file.
				sWriter.Write("<"+nodeName+">");
				sWriter.Write(SecurityElement.Escape((string)propertyTable[nodeName]));
				sWriter.WriteLine("</"+nodeName+">");
			}
			
			sWriter.WriteLine("</config>");
			sWriter.Close();
			fileStream.Close();
		}
	}
}
