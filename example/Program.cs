/*
 * Reads settings and a word notebook from the program's folder. It then lists the words, adds one
 * word and lists them, or changes and saves one setting. The single Properties instance is passed
 * to the WordCollection constructor, and the set branch writes through that same instance.
 */
using System;
using System.IO;
using DictionaryReader;
using WordReminder;

namespace WordReminderExample
{
	/// <summary>
	/// 示例：在程序目录下读取Config.xml和生词本，列出、添加单词或修改设置
	/// </summary>
	public class Program
	{
		/// <summary>
		/// Returns 0 after listing or setting, and 1 after printing the usage text for any other
		/// argument shape.
		/// </summary>
		public static int Main(string[] args)
		{
			// Config.xml and the notebook are copied beside the program.
			Directory.SetCurrentDirectory(AppContext.BaseDirectory);
			Properties properties = new Properties();
			WordCollection words = new WordCollection(properties);

			if(args.Length == 0)
			{
				// Only the no-argument path calls Load before the listing loop.
				words.Load();
			}
			else if(args[0] == "add" && args.Length >= 5)
			{
				WordItem item = new WordItem();
				item.Word = args[1];
				item.Language = args[2];
				item.From = args[3];
				// Every argument from the fifth on becomes one meaning, so "add apple en book
				// fruit tree" gives the meanings fruit and tree.
				item.Explainations = args[4..];
				words.AddNewWord(item);
			}
			else if(args[0] == "set" && args.Length == 3)
			{
				properties.SetProperty(args[1], args[2]);
				properties.SaveProperty();
				// The value printed comes from a fresh Properties, so it shows what was saved
				// rather than what is held in memory.
				Console.WriteLine(args[1] + " = " + new Properties().GetProperty(args[1]));
				// Returning here skips the word listing.
				return 0;
			}
			else
			{
				Console.WriteLine("usage: example                                   list the words");
				Console.WriteLine("       example add WORD LANGUAGE FROM MEANING...  add a word, then list");
				Console.WriteLine("       example set NAME VALUE                    change and save a setting");
				return 1;
			}

			for(int i = 0; i < words.Count; i++)
			{
				WordItem item = words.getItem(i);
				Console.WriteLine(item.Word + " (" + item.Language + ", " + item.From + "): " + string.Join("; ", item.Explainations));
			}
			Console.WriteLine(words.Count + " words");
			return 0;
		}
	}
}
