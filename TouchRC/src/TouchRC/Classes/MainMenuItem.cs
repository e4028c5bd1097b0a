/*
 * Top-level menu entry built from a MenuTypes value: the constructor fetches that type's option
 * list from MenuFactory, then maps the type to a fixed title, both exposed read-only.
 */
using System;
using System.Collections.Generic;

namespace TouchRC.Classes
{
    public class MainMenuItem
    {
        private MenuTypes m_MenuType;
        private List<MainMenuOption> m_MenuOptions;
        private string m_Title = string.Empty;

        /// <summary>
        /// Options are fetched before the title, so an unsupported type fails in MenuFactory with
        /// NotImplementedException before GetTitle could throw.
        /// </summary>
        public MainMenuItem(MenuTypes menuType)
        {
            this.m_MenuType = menuType;
            m_MenuOptions = MenuFactory.GetMenuOptions(menuType);
            this.m_Title = GetTitle(menuType);
        }

        private string GetTitle(MenuTypes menuType)
        {
            string result;
            switch (menuType)
            {
                case MenuTypes.Music:
                    result = "My Music";
                    break;
                case MenuTypes.NowPlaying:
                    result = "Now Playing";
                    break;
                case MenuTypes.Picture:
                    result = "My Pictures";
                    break;
                case MenuTypes.TvDvd:
                    result = "TV & DVD";
                    break;
                case MenuTypes.Video:
                    result = "My Videos";
                    break;
                // Reached only for values outside the five named members, such as an integer cast
                // to MenuTypes.
                default:
                    throw new InvalidCastException("Not implemented that yet!! menu type : " + menuType);
            }
            return result;
        }

        public string Title
        {
            get { return m_Title; }
        }

        /// <summary>
        /// Returns the stored list itself, so callers that add or remove entries change this item's
        /// options.
        /// </summary>
        public List<MainMenuOption> Options
        {
            get { return m_MenuOptions; }
        }
    }
}
