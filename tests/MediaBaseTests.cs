/*
 * Loads catalog XML through a fresh XmlManager and a ListBuilder wrapped around it for each test,
 * then checks what the pages would read back: per-category entry counts, entry lists, detail
 * fields and filtering. Fixture catalogs come from data/mediabase beside this source file. Inline
 * XML is written into a temp directory that belongs to one test and is deleted in Dispose. The
 * helpers read builder.Categories as MediaCategory objects, always in the builder's own order, so
 * count arrays line up with Movies, Books, Music, Games, Software.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Fluid.Controls;
using MediaBase.BusinessObjects;
using MediaBaseMobile.UI;
using Xunit;

namespace Tests
{
    /// <summary>MediaBaseMobile (004): catalog XML through XmlManager and ListBuilder, as the pages use them.</summary>
    public class MediaBaseTests : IDisposable
    {
        /// <summary>
        /// CallerFilePath is filled in at compile time, so the fixtures are found next to the
        /// source file rather than in the test output directory.
        /// </summary>
        static readonly string Data = Path.Combine(SourceDir(), "data", "mediabase");
        readonly XmlManager manager = new XmlManager();
        /// <summary>
        /// Assigned in the constructor because a field initializer cannot read the instance field
        /// manager.
        /// </summary>
        readonly ListBuilder builder;
        /// <summary>
        /// A new Guid for each test instance gives every test its own directory, so tests never
        /// share written catalogs.
        /// </summary>
        readonly string temp = Path.Combine(Path.GetTempPath(), "mediabase-" + Guid.NewGuid().ToString("N"));

        public MediaBaseTests()
        {
            builder = new ListBuilder(manager);
            Directory.CreateDirectory(temp);
        }

        public void Dispose()
        {
            // Recursive delete, because LoadXml leaves c.mediadb inside the directory.
            Directory.Delete(temp, true);
        }

        /// <summary>
        /// Must be called with no argument so the compiler supplies this file's path.
        /// </summary>
        static string SourceDir([CallerFilePath] string file = "")
        {
            return Path.GetDirectoryName(file);
        }

        MediaCategory Category(string title)
        {
            // Single throws when the title is missing or appears twice, so either case fails the
            // calling test.
            return builder.Categories.Cast<MediaCategory>().Single(c => c.Title == title);
        }

        int[] Counts()
        {
            return builder.Categories.Cast<MediaCategory>().Select(c => c.EntryCount).ToArray();
        }

        bool LoadXml(string xml)
        {
            // Every call overwrites the same c.mediadb, so only the latest XML is ever loaded.
            string file = Path.Combine(temp, "c.mediadb");
            File.WriteAllText(file, xml);
            return builder.load(file);
        }

        [Fact]
        public void OpenCatalogFillsTheCategoriesAndASecondOpenReplacesIt()
        {
            // The five categories exist before any load, in this fixed order, with nothing in them
            // yet.
            Assert.Equal(new[] { "Movies", "Books", "Music", "Games", "Software" }, builder.Categories.Cast<MediaCategory>().Select(c => c.Title));
            Assert.True(builder.load(Path.Combine(Data, "sample.mediadb")));
            // sample.mediadb holds two movies and one entry in each other category.
            Assert.Equal(new[] { 2, 1, 1, 1, 1 }, Counts());

            // Clear empties the lists before the second load, so the counts then come only from
            // second.mediadb: one book, which is also the single item in manager.EntryList.
            builder.Clear();
            Assert.True(builder.load(Path.Combine(Data, "second.mediadb")));
            Assert.Equal(new[] { 0, 1, 0, 0, 0 }, Counts());
            Assert.Single(manager.EntryList);
        }

        [Fact]
        public void AFileThatIsNoCatalogLeavesTheListsEmpty()
        {
            builder.load(Path.Combine(Data, "sample.mediadb"));
            builder.Clear();
            // A file that is not a catalog makes load return false, and the lists emptied by Clear
            // stay at zero.
            Assert.False(builder.load(Path.Combine(Data, "notacatalog.mediadb")));
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Counts());
        }

        [Fact]
        public void BrowseACategoryListsItsEntriesWithTheirCovers()
        {
            builder.load(Path.Combine(Data, "sample.mediadb"));
            NotifyList entrys = builder.GetEntrys(Category("Movies"), true);

            // Entries keep their order from the file.
            Assert.Equal(new[] { "The Long Road", "Night Train" }, entrys.Cast<EntryBase>().Select(e => e.Title));
            Assert.False(entrys.Modified);
            // ProductImageSmall holds encoded image bytes; the first movie's cover decodes to a
            // 24×24 bitmap, and an entry without a cover gives null, not an empty array.
            using (Bitmap cover = new Bitmap(new MemoryStream(((EntryBase)entrys[0]).ProductImageSmall)))
                Assert.Equal(new Size(24, 24), cover.Size);
            Assert.Null(((EntryBase)entrys[1]).ProductImageSmall);
            // DataContainer is keyed by the XML element name, here DataSystem.
            Assert.Equal("PC", ((EntryBase)builder.GetEntrys(Category("Games"), true)[0]).DataContainer["DataSystem"]);
        }

        [Fact]
        public void DetailsShowTheCategoryFieldsUnderHeadingsAndAnEditChangesTheEntry()
        {
            builder.load(Path.Combine(Data, "sample.mediadb"));
            EntryBase book = Category("Books").Entrys.Single();
            NotifyList details = builder.GetDetails(book, true);

            // The details list mixes GroupHeader rows and PWNameValue fields; the headings come in
            // this order for a book.
            Assert.Equal(new[] { "General", "Media Info", "Additional Info", "Ownership" },
                details.OfType<GroupHeader>().Select(h => h.ToString()));
            PWNameValue[] fields = details.OfType<PWNameValue>().ToArray();
            Assert.Equal(11, fields.Length);
            Assert.Equal("C. Miller", fields.Single(f => f.Title == "Author").Value);
            Assert.False(details.Modified);
            Assert.False(builder.Modified);

            // Setting Value writes through to the entry under its element name (Pages →
            // DataPageCount) and marks both the details list and the builder as modified.
            fields.Single(f => f.Title == "Pages").Value = "313";
            Assert.Equal("313", book.DataContainer["DataPageCount"]);
            Assert.True(details.Modified);
            Assert.True(builder.Modified);
        }

        [Fact]
        public void AnEditOfAFieldHoldingNullStoresTheText()
        {
            builder.load(Path.Combine(Data, "sample.mediadb"));
            EntryBase book = Category("Books").Entrys.Single();
            // Written straight into DataContainer, bypassing the builder, so no modified flag is
            // raised by this line.
            book.DataContainer["DataAuthor"] = null;
            PWNameValue author = builder.GetDetails(book, true).OfType<PWNameValue>().Single(f => f.Title == "Author");

            // Empty text on a null field leaves null in place and counts as no change; only
            // non-empty text is stored and marks the builder modified.
            author.Value = "";
            Assert.Null(book.DataContainer["DataAuthor"]);
            Assert.False(builder.Modified);
            author.Value = "D. Park";
            Assert.Equal("D. Park", book.DataContainer["DataAuthor"]);
            Assert.True(builder.Modified);
        }

        [Fact]
        public void FilterNarrowsTheEntriesByTitleAndEmptyTextShowsAll()
        {
            builder.load(Path.Combine(Data, "sample.mediadb"));
            NotifyList entrys = builder.GetEntrys(Category("Movies"), true);

            // Matching ignores case ("TRAIN" finds "Night Train") and works on the list GetEntrys
            // returned; empty text brings both entries back, and filtering never marks the builder
            // modified.
            builder.Filter("TRAIN");
            Assert.Equal(new[] { "Night Train" }, entrys.Cast<EntryBase>().Select(e => e.Title));
            builder.Filter("");
            Assert.Equal(2, entrys.Count);
            Assert.False(builder.Modified);
        }

        [Fact]
        public void AnEntryEndsAtTheNextElementNamedLikeItsClass()
        {
            // The second <Book> starts a new entry. A field an entry lacks reads as "" rather than
            // null, and an unknown element such as DataNone does not make load fail.
            Assert.True(LoadXml("<r><Books><Book><DataTitle>A</DataTitle><DataNone>x</DataNone></Book><Book><DataTitle>B</DataTitle>" +
                "<DataBookmark>12</DataBookmark><DataWebsite>w</DataWebsite></Book></Books></r>"));
            EntryBase[] books = Category("Books").Entrys.ToArray();
            Assert.Equal(new[] { "A", "B" }, books.Select(b => b.Title));
            Assert.Equal("", books[0].DataContainer["DataBookmark"]);
            Assert.Equal("12", books[1].DataContainer["DataBookmark"]);
            Assert.Equal("w", books[1].DataContainer["DataWebsite"]);
        }

        [Fact]
        public void CollectionsMatchWithAPrefixButEntriesDoNot()
        {
            // The prefixed m:Movies collection is still recognised, but the prefixed m:Movie
            // inside it is skipped; only the unprefixed Movie becomes an entry.
            Assert.True(LoadXml("<r xmlns:m='urn:m'><m:Movies><m:Movie><DataTitle>skipped</DataTitle></m:Movie>" +
                "<Movie><DataTitle>kept</DataTitle></Movie></m:Movies></r>"));
            Assert.Equal(new[] { "kept" }, Category("Movies").Entrys.Select(e => e.Title));
        }

        [Fact]
        public void BadImageDataStopsTheLoadAndKeepsTheEntriesBeforeIt()
        {
            // Text that is not valid base64 in ProductImageSmall makes load return false; the game
            // read before it stays in the category.
            Assert.False(LoadXml("<r><Games><Game><DataTitle>first</DataTitle></Game>" +
                "<Game><DataTitle>second</DataTitle><ProductImageSmall>not base64!</ProductImageSmall></Game></Games></r>"));
            Assert.Equal(new[] { "first" }, Category("Games").Entrys.Select(e => e.Title));
        }
    }
}
