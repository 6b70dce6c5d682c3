/*
 * Keeps an in-memory list of vocabulary entries parsed from the XML file named by the WordsPath
 * setting, and appends new entries to that file. The list is a static field, so all instances
 * share it, and a Load through any instance replaces it for all of them. AddNewWord edits the file
 * and then reloads it, which keeps the list in step with the disk. getItem loads the list lazily,
 * while getWords and Count do not.
 */
using System;
using System.Data;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Security;
using System.Collections;
using DictionaryReader;

namespace WordReminder
{
	/// <summary>
	/// 生词集合类。其中的WordItem请参考词典访问
	/// </summary>
	public class WordCollection
	{
		private Properties properties;

		public WordCollection(Properties pros)
		{
			this.properties = pros;
		}

		public void Load()
		{
			wordsList = new ArrayList();

			XmlTextReader xtr = new XmlTextReader(properties.GetProperty("WordsPath"));
			try
			{
				xtr.XmlResolver = null;
				XPathDocument xpathDoc = new XPathDocument(xtr);
				XPathNavigator xpathNav = xpathDoc.CreateNavigator();
				XPathNodeIterator xpathIte = xpathNav.Select("/words/item");

				while(xpathIte.MoveNext())
				{
					WordItem wordItem = new WordItem();
					// If an item has several word elements, the loop keeps the last one's text; if
					// it has none, the field keeps its default. The same holds for from and
					// language.
					XPathNodeIterator ite1 = xpathIte.Current.Select("word");
					while(ite1.MoveNext())
					{
						wordItem.Word = ite1.Current.Value;
					}

					ite1 = xpathIte.Current.Select("from");
					while(ite1.MoveNext())
					{
						wordItem.From = ite1.Current.Value;
					}
				
					ite1 = xpathIte.Current.Select("language");
					while(ite1.MoveNext())
					{
						wordItem.Language = ite1.Current.Value;
					}

					//存储释义
					XPathNodeIterator meanIte = xpathIte.Current.Select("meanings/mean");
					ArrayList array = new ArrayList();
					while(meanIte.MoveNext())
					{
						array.Add(meanIte.Current.Value);
					}
					// Meanings keep their document order, and an item with no mean elements gets
					// an empty array.
					wordItem.Explainations = (string[])array.ToArray(typeof(string));

					wordsList.Add(wordItem);
				}

				xpathIte = null;
				xpathNav = null;
				xpathDoc = null;
			}
			finally
			{
				xtr.Close();
			}
		}
	
		/// <summary>
		/// 写入一个新的单词
		/// </summary>
		/// <param name="item">要写入的单词条目</param>
		public void AddNewWord(WordItem item)
		{
			XmlTextReader xtr = new XmlTextReader(properties.GetProperty("WordsPath"));   
			xtr.XmlResolver = null;
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.Load(xtr);
			}
			finally
			{
				xtr.Close();
			}

			XmlNode root;
		
			#region Create a new item

			StringBuilder newItemContent = new StringBuilder();
			newItemContent.Append("<item>");
			
			newItemContent.Append("<word>");
			// Escaping keeps characters such as < or & in the word's text as text inside the
			// fragment, not as markup.
			newItemContent.Append(SecurityElement.Escape(item.Word));
			newItemContent.Append("</word>");

			newItemContent.Append("<language>");
			newItemContent.Append(SecurityElement.Escape(item.Language));
			newItemContent.Append("</language>");

			newItemContent.Append("<from>");
			newItemContent.Append(SecurityElement.Escape(item.From));
			newItemContent.Append("</from>");

			newItemContent.Append("<meanings>");

			foreach(string s in item.Explainations)
			{
				newItemContent.Append("<mean>");
				newItemContent.Append(SecurityElement.Escape(s));
				newItemContent.Append("</mean>");
			}
			
			newItemContent.Append("</meanings>");

			newItemContent.Append("</item>");
			#endregion

			XmlDocumentFragment frag = xmlDoc.CreateDocumentFragment();
			frag.InnerXml = newItemContent.ToString();
			
			root = xmlDoc.DocumentElement;

			// Inserting after the last child puts the new item at the end, so it gets the highest
			// index after the reload.
			root.InsertAfter(frag,root.LastChild);
			xmlDoc.Save(properties.GetProperty("WordsPath"));

			frag = null;
			xmlDoc = null;
			xtr = null;

			// Reloading rebuilds the shared list from the saved file instead of adding the item to
			// it directly.
			this.Load();
		}

		/// <summary>
		/// 提取生词本里的某个单词
		/// </summary>
		/// <param name="num">第num个单词，以0开始计数，如果超出了数目，返回null</param>
		/// <returns>返回一个WordItem</returns>
		public WordItem getItem(int num)
		{
			if(wordsList == null)
			{
				this.Load();
			}
			// With 3 words loaded, any num of 3 or more returns null.
			if(num >= wordsList.Count)
			{
				return null;
			}
			return (WordItem)wordsList[num];
		}

		/// <summary>
		/// 返回所有单词的构成的字符串数组
		/// </summary>
		/// <returns>所有单词的构成的字符串数组</returns>
		public  string[] getWords()
		{
			ArrayList array = new ArrayList();
			// Expects the list to be loaded already, by Load, getItem or AddNewWord.
			foreach(WordItem item in wordsList)
			{
				array.Add(item.Word);
			}
			return (string[])array.ToArray(typeof(string));
		}

		public int Count
		{
			get{
				if(wordsList == null)
				{
					// Count reports 0 until something loads the list; it does not trigger a load
					// itself.
					return 0;
				}
				return wordsList.Count;
			}
		}

		private static ArrayList wordsList=null;
	}
}
