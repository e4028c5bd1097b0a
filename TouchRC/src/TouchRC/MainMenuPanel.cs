using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Fluid.Controls;
using TouchRC.BarManagers;
using TouchRC.Classes;
using TouchRC.Custom_Controls;
using TouchRC.Custom_Controls.Events;
using TouchRC.Logging;
using TouchRC.Logic;
using TouchRC.MetadataCaching;
using TouchRC.Themes;

namespace TouchRC
{
    /// <summary>
    /// Main menu for the chosen computer: one entry per MenuFactory section, and the selected
    /// section's option buttons below them (beside them in landscape). The options bar builds the
    /// metadata cache.
    /// </summary>
    public class MainMenuPanel : FluidPanelBase
    {
        private static MainMenuPanel m_Instance;
        private MenuOptionCollection m_MenuItems;
        private List<MenuOptionControl> m_ItemControls;
        private MenuOptionsPanel m_OptionsPanel;

        /// <summary>
        /// The computer every remote command goes to, set when a computer is picked.
        /// </summary>
        public static ComputerListBoxItem CurrentComputer { get; set; }

        public static MainMenuPanel Instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new MainMenuPanel();
                return m_Instance;
            }
        }

        /// <summary>
        /// Makes the computer current and builds a fresh menu for it, which becomes Instance.
        /// </summary>
        public static MainMenuPanel GenerateMainMenuPanel(ComputerListBoxItem computer)
        {
            CurrentComputer = computer;
            m_Instance = new MainMenuPanel();
            return m_Instance;
        }

        public void SelectFirstOption()
        {
            m_MenuItems.SelectedIndex = 0;
        }

        public void ShowAndSelectSelectedItem()
        {
            ShowMaximized();
            if (m_MenuItems.SelectedIndex < 0)
                SelectFirstOption();
        }

        public override void InitPanelControls()
        {
            m_MenuItems = new MenuOptionCollection();
            m_MenuItems.SelectedIndexChanged += new EventHandler<MenuOptionEventArgs>(m_MenuItems_SelectedIndexChanged);
            m_ItemControls = new List<MenuOptionControl>();
            for (int i = 0; i < m_MenuItems.Count; i++)
            {
                MenuOptionControl control = new MenuOptionControl(m_MenuItems[i]);
                control.Index = i;
                control.Font = Theme.CurrentTheme.StandardFont;
                control.LineAlignment = StringAlignment.Center;
                control.Alignment = StringAlignment.Center;
                control.ItemClick += new EventHandler<MenuOptionEventArgs>(control_ItemClick);
                m_ItemControls.Add(control);
            }
            m_OptionsPanel = new MenuOptionsPanel();
        }

        public override void AddControls()
        {
            foreach (MenuOptionControl control in m_ItemControls)
                Controls.Add(control);
            Controls.Add(m_OptionsPanel);
        }

        /// <summary>
        /// Portrait stacks the sections under the header and gives the options the rest of the
        /// screen; landscape puts the sections in the left half and the options in the right.
        /// </summary>
        public override void SetControlPositions(Classes.ScreenOrientation screenOrientation)
        {
            bool portrait = screenOrientation == Classes.ScreenOrientation.Portrait;
            int listWidth = portrait ? ScreenWidth : ScreenWidth / 2;
            int top = BaseControlHeight;
            foreach (MenuOptionControl control in m_ItemControls)
            {
                control.Bounds = new Rectangle(0, top, listWidth, BaseControlHeight);
                top += BaseControlHeight;
            }
            m_OptionsPanel.Bounds = portrait
                ? new Rectangle(0, top, ScreenWidth, ScreenHeight - top)
                : new Rectangle(listWidth, BaseControlHeight, ScreenWidth - listWidth, ScreenHeight - BaseControlHeight);
            m_OptionsPanel.SetPositions();
        }

        public override void RefreshValues()
        {
            HeaderText = CurrentComputer == null ? string.Empty : CurrentComputer.Name;
        }

        public override List<BarOption> GetBarOptions()
        {
            BarOption cacheOption = new BarOption();
            cacheOption.Image = ImageFactory.GetBitmap(ImageTypes.Cogs);
            cacheOption.Click += new EventHandler<EventArgs>(cacheOption_Click);

            List<BarOption> options = new List<BarOption>();
            options.Add(cacheOption);
            return options;
        }

        public override void Back()
        {
            Close();
        }

        private void control_ItemClick(object sender, MenuOptionEventArgs e)
        {
            m_MenuItems.SelectedIndex = e.SelectedItemIndex;
        }

        /// <summary>
        /// Marks the selected section and replaces the option buttons with its options.
        /// </summary>
        private void m_MenuItems_SelectedIndexChanged(object sender, MenuOptionEventArgs e)
        {
            foreach (MenuOptionControl control in m_ItemControls)
                control.BackColor = control.Index == m_MenuItems.SelectedIndex ? Color.Black : Color.Empty;

            MenuOptionsPanel options = new MenuOptionsPanel(e.Options);
            options.Bounds = m_OptionsPanel.Bounds;
            Controls.Remove(m_OptionsPanel);
            m_OptionsPanel = options;
            Controls.Add(m_OptionsPanel);
            m_OptionsPanel.SetPositions();
        }

        /// <summary>
        /// Builds the metadata cache of the current computer on a worker, showing its progress, then reads it
        /// again for the media browser.
        /// </summary>
        private void cacheOption_Click(object sender, EventArgs e)
        {
            HideOptionsBar();
            ComputerListBoxItem computer = CurrentComputer;
            DirectoryInfo cacheDir = computer.MetadataCacheDir;
            if (cacheDir == null)
            {
                MessageDialog.Show("No cache directory is set for this computer.", "Ok");
                return;
            }

            CachingStatusPanel status = new CachingStatusPanel();
            status.Message = string.Format("Caching {0}", cacheDir.FullName);
            status.ShowModal(ShowTransition.Fade);
            CachingHelper helper = new CachingHelper(delegate(string message) { status.Message = message; });
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    helper.CacheMedia(cacheDir);
                    computer.MetadataCollection = helper.ReadSummaries(cacheDir);
                }
                catch (Exception ex)
                {
                    Logger.LogMessage("Error caching media: {0}", ex.Message);
                    helper.PrintMessage("Error caching media: " + ex.Message);
                }
            });
        }

        protected override void InitControl()
        {
            base.InitControl();
            RefreshValues();
        }
    }
}
