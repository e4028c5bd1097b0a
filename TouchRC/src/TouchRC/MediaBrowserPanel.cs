/*
 * Lists a metadata collection. Tapping a folder (VirtualCache), a show or a season opens its
 * contents, and tapping a movie or an episode opens a detail panel. History is kept only as item
 * indices in m_Memory. Forward records the index tapped at each level, and Back rebuilds the
 * parent list by replaying all but the last index from the root collection, then reselects the
 * last one. Two alphabet strips can be toggled from the options bar: "#" to K on the left and L to
 * Z on the right. Picking a letter flashes it in a splash panel and scrolls the list to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;using System.Drawing;
using Fluid.Controls;
using Fluid.Classes;
using TouchRC.Custom_Controls;
using System.Windows.Forms;
using TouchRC.MetadataCaching;
using TouchRC.ListBoxes;
using TouchRC.Custom_Controls.Events;
using TouchRC.Logic;
using TouchRC.Themes;
using TouchRC.Classes;
using TouchRC.BarManagers;

namespace TouchRC
{
    public class MediaBrowserPanel : FluidPanelBase
    {
        MetadataCollection m_Collection;
        MetadataListBox m_Listbox;
        AlphabetPanel m_LeftAlphabet, m_RightAlphabet;
        TouchButton m_BackButton;
        bool m_ShowAlphabet = false;
        /// <summary>
        /// One entry per level opened, holding the index of the item tapped in the parent list.
        /// Empty means the root collection is showing.
        /// </summary>
        List<int> m_Memory = new List<int>();

        public MediaBrowserPanel(MetadataCollection collection)
        {
            m_Collection = collection;
            // Opens at the root with the first item selected. This needs m_Listbox to already
            // exist, which means InitPanelControls must have run before this body.
            UpdateView(collection, collection.Name, 0);
        }

        /// <summary>
        /// Example with a 480-pixel-wide screen: the list is 480 − 96 = 384 wide at x = 48, and
        /// each strip is 48 wide, the right one at x = 432. The list leaves BaseControlHeight free
        /// at the top and at the bottom. The left strip is BaseControlHeight shorter than the right
        /// one.
        /// </summary>
        public override void SetControlPositions(TouchRC.Classes.ScreenOrientation screenOrientation)
        {
            int listboxWidth = ScreenWidth - (int)(ScreenWidth * 0.2);
            int alphabetWidth = (ScreenWidth - listboxWidth) / 2;

            m_Listbox.Bounds = new Rectangle(alphabetWidth, BaseControlHeight, 
                listboxWidth, ScreenHeight - (BaseControlHeight * 2));

            int paneheight = AppSettings.ScreenResolution.Height - AppSettings.BaseControlHeight;
            int alphaLeft = m_Listbox.Left + m_Listbox.Width;
            m_RightAlphabet.Bounds = new Rectangle(alphaLeft, 0, alphabetWidth, m_RightAlphabet.ScaleY(AppSettings.ScreenResolution.Height));
            m_RightAlphabet.SetButtonPositions();

            m_LeftAlphabet.Bounds = new Rectangle(0, 0, alphabetWidth, m_LeftAlphabet.ScaleY(paneheight));
            m_LeftAlphabet.SetButtonPositions();

            // The back button takes the bottom-left corner, below the list.
            m_BackButton.Bounds = new Rectangle(0, ScreenHeight - ButtonDimensions, ButtonDimensions, ButtonDimensions);
        }

        public override void RefreshValues()
        {
        }

        public override void AddControls()
        {
            Controls.Add(m_Listbox);
            Controls.Add(m_RightAlphabet);
            Controls.Add(m_LeftAlphabet);
            Controls.Add(m_BackButton);
        }

        /// <summary>
        /// The left strip gets "#" plus A to K (12 entries). The right strip gets L to Z (15
        /// entries).
        /// </summary>
        public override void InitPanelControls()
        {
            m_Listbox = new MetadataListBox();
            m_BackButton = new TouchButton();
            List<string> lefts = new List<string>();
            lefts.Add("#");
            lefts.Add("A");
            lefts.Add("B");
            lefts.Add("C");
            lefts.Add("D");
            lefts.Add("E");
            lefts.Add("F");
            lefts.Add("G");
            lefts.Add("H");
            lefts.Add("I");
            lefts.Add("J");
            lefts.Add("K");
            List<string> rights = new List<string>();
            rights.Add("L");
            rights.Add("M");
            rights.Add("N");
            rights.Add("O");
            rights.Add("P");
            rights.Add("Q");
            rights.Add("R");
            rights.Add("S");
            rights.Add("T");
            rights.Add("U");
            rights.Add("V");
            rights.Add("W");
            rights.Add("X");
            rights.Add("Y");
            rights.Add("Z");
            m_LeftAlphabet = new AlphabetPanel(lefts.ToArray());
            m_RightAlphabet = new AlphabetPanel(rights.ToArray());
        }

        public override List<BarOption> GetBarOptions()
        {
            BarOption alphabetOption = new BarOption();
            alphabetOption.Image = ImageFactory.GetBitmap(ImageTypes.Plus);
            alphabetOption.Click += new EventHandler<EventArgs>(alphabet_Click);

            List<BarOption> options = new List<BarOption>();
            options.Add(alphabetOption);

            return options;
        }

        /// <summary>
        /// Flips the flag and runs the slide transition to match. Visible is then set explicitly so
        /// the strips end in the same state as the flag.
        /// </summary>
        void alphabet_Click(object sender, EventArgs e)
        {
            this.HideOptionsBar();
            m_ShowAlphabet = !m_ShowAlphabet;
            if (m_ShowAlphabet)
                ShowAlphabet();
            else
                HideAlphabet();

            m_LeftAlphabet.Visible = m_ShowAlphabet;
            m_RightAlphabet.Visible = m_ShowAlphabet;

            Invalidate();
            
        }

        protected override void InitControl()
        {
            base.InitControl();

            m_Listbox.ItemClick += new EventHandler<ListBoxItemEventArgs>(m_Listbox_ItemClick);

            m_BackButton.Image = ImageFactory.GetIImageImageType(ImageTypes.metadata_back);
            m_BackButton.Click += delegate { Back(); };

            m_Listbox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            ShowMenuButton = true;

            m_RightAlphabet.OriginalTop = 0;
            m_LeftAlphabet.OriginalTop = 0;

            // Both strips start hidden because m_ShowAlphabet starts false.
            m_LeftAlphabet.Visible = m_ShowAlphabet;
            m_RightAlphabet.Visible = m_ShowAlphabet;

            m_LeftAlphabet.AlphaSelected += new EventHandler<AlphaSelectedEventArgs>(alphaSelected);
            m_RightAlphabet.AlphaSelected += new EventHandler<AlphaSelectedEventArgs>(alphaSelected);
        }

        void alphaSelected(object sender, AlphaSelectedEventArgs e)
        {
            // Makes a new splash for each letter; each one closes itself after a second.
            AlphabetSplashPanel splash = new AlphabetSplashPanel();
            splash.ShowLabelWithLetter(e.Value);
            m_Listbox.ScrollToLetter(e.Value);
        }

        void m_Listbox_ItemClick(object sender, ListBoxItemEventArgs e)
        {
            // Items that are not IMediaName are ignored.
            IMediaName media = e.Item as IMediaName;
            if (media != null)
            {
                LoadMediaName(media, e.ItemIndex);
            }
        }

       

        /// <summary>
        /// Container items (VirtualCache, TvShowSummary, SeasonSummary) first record the tapped
        /// index with Forward and then replace the list, opening the new level with its first item
        /// selected. Movies and episodes open MetadataPanel and leave the history unchanged. Any
        /// other type does nothing.
        /// </summary>
        private void LoadMediaName(IMediaName media, int index)
        {
            if (media is VirtualCache)
            {
                VirtualCache virtualCache = media as VirtualCache;
                if (virtualCache != null)
                {
                    Forward(index);
                    UpdateView((List<IMediaName>)virtualCache, virtualCache.Name, 0);
                }
            }
            else if (media is MovieSummary)
            {
                MovieSummary movie = media as MovieSummary;
                if (movie != null)
                {
                    MetadataPanel.ShowMetadataPanel(movie, true);
                }
            }
            else if (media is TvShowSummary)
            {
                TvShowSummary tvShow = media as TvShowSummary;
                if (tvShow != null)
                {
                    Forward(index);
                    UpdateView(tvShow.Seasons, tvShow.Name, 0);
                }
            }
            else if (media is SeasonSummary)
            {
                SeasonSummary season = media as SeasonSummary;
                if (season != null)
                {
                    Forward(index);
                    UpdateView(season.Episodes, season.Name, 0);
                }
            }
            else if (media is EpisodeSummary)
            {
                EpisodeSummary episode = media as EpisodeSummary;
                if (episode != null)
                {
                    MetadataPanel.ShowMetadataPanel(episode, true);
                }
            }
        }

        private void ShowAlphabet()
        {
            m_LeftAlphabet.Show(ShowTransition.SlideLeft);
            m_RightAlphabet.Show(ShowTransition.SlideLeft);
        }

        private void HideAlphabet()
        {
            m_LeftAlphabet.Close(ShowTransition.SlideLeft);
            m_RightAlphabet.Close(ShowTransition.SlideLeft);
        }


        private void Forward(int selectedRank)
        {
            m_Memory.Add(selectedRank);
        }

        /// <summary>
        /// Example: m_Memory [3, 1] means root item 3 was opened, then item 1 inside it. Back
        /// replays only index 3 from the root, shows that item's contents under its name, selects
        /// index 1, and leaves m_Memory as [3]. With an empty history it closes both alphabet
        /// strips and the panel itself.
        /// </summary>
        public override void Back()
        {
            int count = m_Memory.Count;
            if (count > 0)
            {
                List<IMediaName> list = (List<IMediaName>)m_Collection;
                string headerString = m_Collection.Name;
                // Replays every recorded index except the last. A step whose item is not a
                // container leaves the list and the header unchanged.
                for (int i = 0; i < count - 1; i++)
                {
                    int index = m_Memory[i];
                    List<IMediaName> newList = null;
                    IMediaName headerItem = null;

                    IMediaName item = list[index];
                    if (item is VirtualCache)
                    {                        
                        newList = (List<IMediaName>)(VirtualCache)item;
                        headerItem = item;
                    }
                    else if (item is TvShowSummary)
                    {
                        TvShowSummary tvShow = item as TvShowSummary;
                        newList = (List<IMediaName>)tvShow.Seasons;
                        headerItem = item;
                    }
                    else if (item is SeasonSummary)
                    {
                        SeasonSummary season = item as SeasonSummary;
                        newList = (List<IMediaName>)season.Episodes;
                        headerItem = item;
                    }   
                    
                    if (newList != null)
                    {
                        list = newList;
                    }
                    if (headerItem != null)
                    {
                        headerString = headerItem.Name;
                    }

                    
                }

                // The last index is the item that was tapped to go deeper, so it becomes the
                // selection and is scrolled into view. It is removed only after the view is
                // updated.
                UpdateView(list, headerString, m_Memory[count - 1]);
                m_Memory.RemoveAt(count - 1);
            }
            else
            {
                if (m_LeftAlphabet != null) m_LeftAlphabet.Close();
                if (m_RightAlphabet != null) m_RightAlphabet.Close();
                this.Close();
            }
        }

        /// <summary>
        /// Replaces the list data, sets the header, then selects the given index and scrolls to it.
        /// </summary>
        private void UpdateView(List<IMediaName> media, string currentScreen, int selectedIndex)
        {
            m_Listbox.UpdateData(media);
            this.HeaderText = currentScreen;
            m_Listbox.SelectedItemIndex = selectedIndex;
            m_Listbox.EnsureVisible(selectedIndex);
        }
        
    }
}
