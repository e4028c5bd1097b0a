/*
 * Holds media entries grouped into five categories and loads them from an XML file. The
 * constructor builds each category's field layout, a list of section separators and labelled
 * fields keyed by DataContainer names. load streams the file and passes each collection element,
 * through a subtree reader, to its category loader, which turns every item element into an entry
 * with loadEntry and adds it both to its category and to the flat EntryList. Nothing here clears
 * EntryList or the categories, so every load appends to what is already held.
 */
namespace MediaBase.BusinessObjects
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using MediaBaseMobile.UI;

    /// <summary>
    /// Summary description for XmlManager.
    /// </summary>
    public class XmlManager
    {
        /// <summary>
        /// Kept as fields so each loader can attach new entries to the matching category; the same
        /// objects also sit in Categories.
        /// </summary>
        private MediaCategory movies;
        private MediaCategory books;
        private MediaCategory games;
        private MediaCategory music;
        private MediaCategory software;

        /// <summary>
        /// Every loaded entry across all categories, in the order they were read from the file.
        /// </summary>
        public List<EntryBase> EntryList;
        private List<object> categories;
        public List<object> Categories
        {
            get { return categories; }
            set { categories = value; }
        }

        public XmlManager()
        {
            // Added in this order, so Movies is at index 0 and Software at index 4.
            Categories = new List<object>();
            Categories.Add( movies = new MediaCategory( "Movies" ) );
            Categories.Add( books = new MediaCategory( "Books" ) );
            Categories.Add( music = new MediaCategory( "Music" ) );
            Categories.Add( games = new MediaCategory( "Games" ) );
            Categories.Add( software = new MediaCategory( "Software" ) );

            // A Separator starts a titled section, and the FieldInfo entries after it belong to
            // that section until the next Separator.
            movies.Fields.Add( new Separator( "SepGen", "General" ) );
            // The first FieldInfo argument is a DataContainer key, so it has to match a key the
            // entry type adds in CreateDataContainer to refer to a stored value.
            movies.Fields.Add( new FieldInfo( "DataTitle", "Title", FieldType.String ) ); 
            movies.Fields.Add( new FieldInfo( "DataDirector", "Director", FieldType.String ) ); 
            movies.Fields.Add( new FieldInfo( "DataActors", "Actors", FieldType.String ) ); 
            movies.Fields.Add( new FieldInfo( "DataCountry", "Country", FieldType.String ) ); 
            movies.Fields.Add( new FieldInfo( "DataYear", "Year", FieldType.String ) ); 
            movies.Fields.Add( new FieldInfo( "DataStudio", "Studio", FieldType.String ) ); 
            movies.Fields.Add( new Separator( "SepTech", "Media Info" ) );
            movies.Fields.Add( new FieldInfo( "DataFormat", "Format", FieldType.String ) ); 
            movies.Fields.Add( new Separator( "SepOwn", "Ownership" ) );
            movies.Fields.Add( new FieldInfo( "DataPrice", "Price", FieldType.String ) ); 
            movies.Fields.Add( new FieldInfo( "DataPosition", "Location", FieldType.String ) ); 

            books.Fields.Add( new Separator( "SepGen", "General" ) );
            books.Fields.Add( new FieldInfo( "DataTitle", "Title", FieldType.String ) ); 
            books.Fields.Add( new FieldInfo( "DataAuthor", "Author", FieldType.String ) ); 
            books.Fields.Add( new FieldInfo( "DataPublisher", "Publisher", FieldType.String ) ); 
            books.Fields.Add( new FieldInfo( "DataLanguage", "Language", FieldType.String ) ); 
            books.Fields.Add( new FieldInfo( "DataYear", "Year", FieldType.String ) ); 
            books.Fields.Add( new Separator( "SepTech", "Media Info" ) );
            books.Fields.Add( new FieldInfo( "DataPageCount", "Pages", FieldType.String ) ); 
            books.Fields.Add( new FieldInfo( "DataFormat", "Format", FieldType.String ) ); 
            books.Fields.Add( new Separator( "SepMore", "Additional Info" ) );
            books.Fields.Add( new FieldInfo( "DataEditor", "Editor", FieldType.String ) ); 
            books.Fields.Add( new FieldInfo( "DataIllustrator", "Illustrator", FieldType.String ) ); 
            books.Fields.Add( new Separator( "SepOwn", "Ownership" ) );
            books.Fields.Add( new FieldInfo( "DataPrice", "Price", FieldType.String ) ); 
            books.Fields.Add( new FieldInfo( "DataPosition", "Location", FieldType.String ) ); 


            music.Fields.Add( new Separator( "SepGen", "General" ) );
            music.Fields.Add( new FieldInfo( "DataTitle", "Title", FieldType.String ) ); 
            music.Fields.Add( new FieldInfo( "DataArtist", "Artist", FieldType.String ) ); 
            music.Fields.Add( new FieldInfo( "DataLanguage", "Language", FieldType.String ) ); 
            music.Fields.Add( new FieldInfo( "DataYear", "Year", FieldType.String ) ); 
            music.Fields.Add( new Separator( "SepTech", "Media Info" ) );
            music.Fields.Add( new FieldInfo( "DataFormat", "Format", FieldType.String ) ); 
            music.Fields.Add( new Separator( "SepOwn", "Ownership" ) );
            music.Fields.Add( new FieldInfo( "DataPrice", "Price", FieldType.String ) ); 
            music.Fields.Add( new FieldInfo( "DataPosition", "Location", FieldType.String ) ); 

            games.Fields.Add( new Separator( "SepGen", "General" ) );
            games.Fields.Add( new FieldInfo( "DataTitle", "Title", FieldType.String ) ); 
            games.Fields.Add( new FieldInfo( "DataLanguage", "Language", FieldType.String ) ); 
            games.Fields.Add( new FieldInfo( "DataYear", "Year", FieldType.String ) ); 
            games.Fields.Add( new Separator( "SepTech", "Media Info" ) );
            games.Fields.Add( new FieldInfo( "DataFormat", "Format", FieldType.String ) ); 
            games.Fields.Add( new FieldInfo( "DataSystem", "System", FieldType.String ) ); 
            games.Fields.Add( new Separator( "SepOwn", "Ownership" ) );
            games.Fields.Add( new FieldInfo( "DataPrice", "Price", FieldType.String ) ); 
            games.Fields.Add( new FieldInfo( "DataPosition", "Location", FieldType.String ) ); 
            games.Fields.Add( new FieldInfo( "DataProductKey", "Product Key", FieldType.String ) ); 

            software.Fields.Add( new Separator( "SepGen", "General" ) );
            software.Fields.Add( new FieldInfo( "DataTitle", "Title", FieldType.String ) ); 
            software.Fields.Add( new FieldInfo( "DataLanguage", "Language", FieldType.String ) ); 
            software.Fields.Add( new FieldInfo( "DataYear", "Year", FieldType.String ) ); 
            software.Fields.Add( new Separator( "SepTech", "Media Info" ) );
            software.Fields.Add( new FieldInfo( "DataFormat", "Format", FieldType.String ) ); 
            software.Fields.Add( new FieldInfo( "DataSystem", "System", FieldType.String ) ); 
            software.Fields.Add( new Separator( "SepOwn", "Ownership" ) );
            software.Fields.Add( new FieldInfo( "DataPrice", "Price", FieldType.String ) ); 
            software.Fields.Add( new FieldInfo( "DataPosition", "Location", FieldType.String ) ); 
            software.Fields.Add( new FieldInfo( "DataProductKey", "Product Key", FieldType.String ) ); 

            this.EntryList = new List<EntryBase>();
        }


        /// <summary>
        /// Fills entry from the child elements of an already parsed XmlNode instead of a streaming
        /// reader, shrinking the small product image on the way.
        /// </summary>
        public T LoadEntry<T>( T entry, XmlNode data ) where T : EntryBase
        {
            // Resets all known keys to empty first, so values from an earlier load do not survive
            // when the node lacks that child.
            entry.CreateDataContainer();
            foreach (XmlNode node in data.ChildNodes)
            {
                // FirstChild is the element's text node; an empty element such as <DataYear/> has
                // none, so its key keeps the empty string.
                if (entry.DataContainer.ContainsKey( node.Name ) && node.FirstChild != null)
                {
                    entry.DataContainer[node.Name] = node.FirstChild.Value;
                }
                else
                    if (node.Name.StartsWith( "ProductImageSmall" ) && node.FirstChild != null)
                    {
                        // Any child whose name begins with ProductImageSmall is treated as base64
                        // image data; invalid text makes FromBase64String throw, and nothing here
                        // catches it.
                        entry.ProductImageSmall = Convert.FromBase64String( node.FirstChild.Value );

                        using (Bitmap thumbBitmap = new Bitmap( ( new MemoryStream( entry.ProductImageSmall ) ) ))
                        {
                            // Halved in each direction with integer division, so a 101 by 75
                            // thumbnail becomes 50 by 37.
                            using (Bitmap bitmap = new Bitmap( thumbBitmap.Width / 2, thumbBitmap.Height / 2 ))
                            {
                                using (Graphics g = Graphics.FromImage( bitmap ))
                                {
                                    // Maps the whole source rectangle onto the whole smaller
                                    // target, which scales the picture down rather than cropping
                                    // it.
                                    g.DrawImage( thumbBitmap,
                                                 new Rectangle( 0, 0, bitmap.Width, bitmap.Height ),
                                                 new Rectangle( 0, 0, thumbBitmap.Width, thumbBitmap.Height ),
                                                 GraphicsUnit.Pixel );
                                    MemoryStream s = new MemoryStream();
                                    bitmap.Save( s, ImageFormat.Jpeg );
                                    // The decoded bytes are replaced by the re-encoded JPEG, so
                                    // ProductImageSmall ends up holding the halved image.
                                    entry.ProductImageSmall = s.ToArray();
                                }
                            }
                        }
                    }
            }
            return entry;
        }

        /*
         * Load Book
         */
        public bool loadBooks(XmlReader reader)
        {
            // The reader from load ends at the closing Books tag, so EOF here means the end of
            // that collection, not of the file.
            while (!reader.EOF)
            {
                if (reader.Name == "Book" && reader.IsStartElement() && reader.NodeType == XmlNodeType.Element)
                {
                    // No Read follows here because loadEntry advances the reader to the item's
                    // closing tag; the next pass sees that end tag and takes the else branch.
                    Book book = loadEntry( reader, new Book() );
                    book.Category = this.books;
                    // Stored both in its category and in EntryList, so both views see the entry.
                    this.books.Add( book );
                    this.EntryList.Add( book );
                }
                else
                {
                    reader.Read();
                }
            }
            return true;
        }

        /*
         * Load Entry
         */
        private static T loadEntry<T>(XmlReader reader, T entry) where T: EntryBase
        {
            // Go into first element
            reader.Read();
            // Reads nodes until one is named like the entry's class, normally the item's own end
            // tag, so each XML item name must equal its class name: Book, Movie, Music, Game or
            // Software. A mismatch makes the loop run on to the end of the collection.
            while (reader.Name != entry.GetType().Name && !reader.EOF)
            {
                // IsEmptyElement skips <ProductImageSmall/>, which has no text to read.
                if (reader.Name == "ProductImageSmall" && !reader.IsEmptyElement)
                {
                    // ReadString gathers the element's text and stops at the next markup, normally
                    // the end tag, which the Read at the bottom of the loop steps past.
                    string smallImg = reader.ReadString();
                    if (smallImg != string.Empty)
                    {
                        // Keeps the full decoded bytes; unlike LoadEntry, this path does not
                        // shrink the image.
                        entry.ProductImageSmall = Convert.FromBase64String( smallImg );
                    }
                }
                else
                {
                    string name = reader.Name;
                    // Unknown names, and the unnamed text nodes between children, match no key and
                    // are just stepped over by the Read below.
                    if (entry.DataContainer.ContainsKey( name ))
                    {
                        // If a child name repeats, the later value overwrites the earlier one.
                        entry.DataContainer[name] = reader.ReadString();
                    }
                }
                reader.Read();
            }
            return entry;
        }

        /*
         * Load movie
         */
        public bool loadMovies(XmlReader reader)
        {
            while (!reader.EOF)
            {
                if (reader.Name == "Movie" && reader.IsStartElement() && reader.NodeType == XmlNodeType.Element)
                {
                    Movie movie = loadEntry( reader, new Movie() );
                    movie.Category = this.movies;
                    this.movies.Add( movie );
                    this.EntryList.Add( movie );
                }
                else
                {
                    reader.Read();
                }
            }
            return true;
        }

        public bool loadMusic(XmlReader reader)
        {
            while (!reader.EOF)
            {
                // The collection element is Musics while each item is Music, the class name
                // loadEntry stops on.
                if (reader.Name == "Music" && reader.IsStartElement() && reader.NodeType == XmlNodeType.Element)
                {
                    Music music = loadEntry( reader, new Music() );
                    music.Category = this.music;
                    this.music.Add( music );
                    this.EntryList.Add( music );
                }
                else
                {
                    reader.Read();
                }
            }
            return true;
        }

        public bool loadGames( XmlReader reader )
        {
            while (!reader.EOF)
            {
                if (reader.Name == "Game" && reader.IsStartElement() && reader.NodeType == XmlNodeType.Element)
                {
                    Game game = loadEntry( reader, new Game() );
                    game.Category = this.games;
                    this.games.Add( game );
                    this.EntryList.Add( game );
                }
                else
                {
                    reader.Read();
                }
            }
            return true;
        }

        /*
         * Load Software
         */
        public bool loadSoftware(XmlReader reader)
        {
            while (!reader.EOF)
            {
                if (reader.Name == "Software" && reader.IsStartElement() && reader.NodeType == XmlNodeType.Element)
                {
                    Software software = loadEntry( reader, new Software() );
                    software.Category = this.software;
                    this.software.Add( software );
                    this.EntryList.Add( software );
                }
                else
                {
                    reader.Read();
                }
            }
            return true;
        }


        /*
         * Load 
         */
        public bool load(string filename)
        {
            // Declared outside the try so finally can close it; it stays null if opening the file
            // fails, hence the null check there.
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(filename);
                // With no resolver, external DTDs or entities the file refers to are not fetched.
                reader.XmlResolver = null;
                reader.WhitespaceHandling = WhitespaceHandling.None;

                while (reader.Read())
                {
                    if (reader.LocalName == "Books" && reader.IsStartElement() && reader.NodeType == XmlNodeType.Element)
                    {
                        // ReadSubtree confines the loader to this collection element, so the
                        // loader's EOF test ends at the collection's end tag.
                        if (!this.loadBooks(reader.ReadSubtree())) return false;
                    }
                    if (reader.LocalName == "Movies" && reader.IsStartElement() && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!this.loadMovies(reader.ReadSubtree())) return false;
                    }
                    if (reader.LocalName == "Musics" && reader.IsStartElement() && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!this.loadMusic(reader.ReadSubtree())) return false;
                    }
                    if (reader.LocalName == "Games" && reader.IsStartElement() && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!this.loadGames(reader.ReadSubtree())) return false;
                    }
                    if (reader.LocalName == "Softwares" && reader.IsStartElement() && reader.NodeType == XmlNodeType.Element)
                    {
                        if (!this.loadSoftware( reader.ReadSubtree() ))
                            return false;
                    }
                }
                // A file containing none of the collection elements still returns true, with
                // nothing added.
                return true;
            }
            catch (Exception)
            {
                // Any exception, such as a missing file, malformed XML or bad base64 text, becomes
                // false; entries added before the failure stay in EntryList and their categories.
                return false;
            }
            finally
            {
                if (reader != null) reader.Close();
            }
        }
    }
}
