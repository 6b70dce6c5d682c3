/*
 * Tests Properties and WordCollection against Config.xml and notebook files written into a new
 * temporary folder. Each test makes that folder the current directory. The constructor creates and
 * enters the folder, and Dispose returns to the starting directory and deletes it. The Config and
 * Notebook helpers write their file before they construct the object. Several tests save, then
 * build new objects and read back, so the results come from disk rather than memory.
 */
using System;
using System.IO;
using DictionaryReader;
using WordReminder;
using Xunit;

// Properties reads the current folder and WordCollection's list is static: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordReminder.Tests
{
	public class WordReminderTests : IDisposable
	{
		/// <summary>
		/// This is captured when the field is initialized, which happens before the constructor
		/// changes the current directory.
		/// </summary>
		private string start = Directory.GetCurrentDirectory();
		/// <summary>
		/// A random name gives each test its own empty folder.
		/// </summary>
		private string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public WordReminderTests()
		{
			Directory.CreateDirectory(folder);
			Directory.SetCurrentDirectory(folder);
		}

		public void Dispose()
		{
			Directory.SetCurrentDirectory(start);
			// The start directory is restored first, so the folder being deleted is no longer
			// current.
			Directory.Delete(folder, true);
		}

		private static Properties Config(string body)
		{
			File.WriteAllText("Config.xml", "<config>" + body + "</config>");
			return new Properties();
		}

		private static WordCollection Notebook(string items)
		{
			File.WriteAllText("w.xml", "<words>" + items + "</words>");
			// WordsPath points the collection at w.xml, the file just written.
			return new WordCollection(Config("<WordsPath>w.xml</WordsPath>"));
		}

		private static WordItem Item(string word, params string[] meanings)
		{
			WordItem item = new WordItem();
			item.Word = word;
			item.Language = "en";
			item.From = "book";
			item.Explainations = meanings;
			return item;
		}

		[Fact]
		public void ReadsSettings()
		{
			Properties pros = Config("<WordsPath>w.xml</WordsPath><Size>12</Size><Sound>true</Sound>");
			Assert.Equal("w.xml", pros.GetProperty("WordsPath"));
			Assert.Equal("w.xml", pros.GetProperty("WordsPath", "other"));
			Assert.Equal(12, pros.GetProperty("Size", 0));
			Assert.True(pros.GetProperty("Sound", false));
		}

		[Fact]
		public void ChangesAndSavesSettings()
		{
			Properties pros = Config("<A>1</A><B>2</B>");
			pros.SetProperty("A", "3");
			// The & and < characters check that a saved value survives the round trip through the
			// XML file unchanged.
			pros.SetProperty("C", "a&b<c");
			pros.SaveProperty();

			// A new instance rereads Config.xml, so A shows the saved change and B shows that
			// untouched settings are kept.
			pros = new Properties();
			Assert.Equal("3", pros.GetProperty("A"));
			Assert.Equal("2", pros.GetProperty("B"));
			Assert.Equal("a&b<c", pros.GetProperty("C"));
		}

		[Fact]
		public void LoadsAndReadsTheNotebook()
		{
			WordCollection words = Notebook("<item><word>apple</word><language>en</language><from>book</from><meanings><mean>a fruit</mean></meanings></item>"
				+ "<item><word>Baum</word><language>de</language><from>class</from><meanings><mean>tree</mean><mean>wood</mean></meanings></item>");
			words.Load();

			Assert.Equal(2, words.Count);
			Assert.Equal(new[] { "apple", "Baum" }, words.getWords());
			WordItem item = words.getItem(1);
			Assert.Equal("Baum", item.Word);
			Assert.Equal("de", item.Language);
			Assert.Equal("class", item.From);
			Assert.Equal(new[] { "tree", "wood" }, item.Explainations);
		}

		[Fact]
		public void AddsWordsToAnEmptyNotebook()
		{
			WordCollection words = Notebook("");
			words.AddNewWord(Item("apple", "a fruit"));
			// Markup characters in the word and meanings must come back as plain text after
			// reloading.
			words.AddNewWord(Item("R&D", "a <b>plant</b>", "wood & c"));

			// New objects ensure the words are read from the file, not from the collection that
			// added them.
			words = new WordCollection(new Properties());
			words.Load();
			Assert.Equal(new[] { "apple", "R&D" }, words.getWords());
			Assert.Equal(new[] { "a fruit" }, words.getItem(0).Explainations);
			Assert.Equal(new[] { "a <b>plant</b>", "wood & c" }, words.getItem(1).Explainations);
		}

		[Fact]
		public void ShippedConfigAndNotebookFitTogether()
		{
			// These are the files copied next to the test assembly, so this checks that the
			// shipped WordsPath and notebook work together.
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Config.xml"), "Config.xml");
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Words.xml"), "Words.xml");
			new WordCollection(new Properties()).AddNewWord(Item("apple", "a fruit"));

			WordCollection words = new WordCollection(new Properties());
			words.Load();
			Assert.Equal(new[] { "apple" }, words.getWords());
		}

		[Fact]
		public void AbsentNameGivesNullOrTheDefault()
		{
			Properties pros = Config("");
			Assert.Null(pros.GetProperty("X"));
			Assert.Equal("d", pros.GetProperty("X", "d"));
			Assert.Equal(5, pros.GetProperty("X", 5));
			Assert.True(pros.GetProperty("X", true));
		}

		[Fact]
		public void TextThatDoesNotParseGivesTheDefault()
		{
			// "12a" is not an integer and "1" is not a boolean word, so both give the default,
			// while "TRUE" is accepted despite its case.
			Properties pros = Config("<Size>12a</Size><One>1</One><Upper>TRUE</Upper>");
			Assert.Equal(7, pros.GetProperty("Size", 7));
			Assert.False(pros.GetProperty("One", false));
			Assert.True(pros.GetProperty("Upper", false));
		}

		[Fact]
		public void RepeatedSettingMakesTheConstructorThrow()
		{
			// Two elements with the same name are expected to fail while the settings are being
			// read.
			Assert.Throws<ArgumentException>(() => Config("<A>1</A><A>2</A>"));
		}

		[Fact]
		public void ItemPastTheEndIsNullAndMissingMeaningsAreEmpty()
		{
			WordCollection words = Notebook("<item><word>apple</word></item>");
			words.Load();
			// An index equal to Count is one past the last item.
			Assert.Null(words.getItem(words.Count));
			// An item with no meanings element is expected to give an empty array, not null.
			Assert.Empty(words.getItem(0).Explainations);
		}
	}
}
