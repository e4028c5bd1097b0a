/*
 * Builds the menu model: GetMenuItems creates the five top-level MainMenuItem objects, and each
 * MainMenuItem constructor calls back into GetMenuOptions. That method dispatches on the type to a
 * builder that pairs each MenuItemOption with its image from Logic.ImageFactory. Every call
 * creates new lists and option objects, so no list is shared between menus or between calls; only
 * what ImageFactory returns could be shared.
 */
using System;
using System.Collections.Generic;

namespace TouchRC.Classes
{
    /// <summary>
    /// Factory class to help with settup of menus for different types of 
    /// views.
    /// </summary>
    public static class MenuFactory
    {
        #region private static methods

        /// <summary>
        /// Should return menu options for the type
        /// </summary>
        internal static List<MainMenuOption> GetMenuOptions(MenuTypes type)
        {
            List<MainMenuOption> options;
            // One builder per named MenuTypes member; any other value, for example (MenuTypes)7,
            // falls to default and throws NotImplementedException.
            switch (type)
            {
                case MenuTypes.NowPlaying:
                    options = GetNowPlaying();
                    break;
                case MenuTypes.Music:
                    options = GetMusic();
                    break;
                case MenuTypes.Picture:
                    options = GetPictures();
                    break;
                case MenuTypes.TvDvd:
                    options = GetTvDVD();
                    break;
                case MenuTypes.Video:
                    options = GetVideo();
                    break;
                default:
                    throw new NotImplementedException("Not implemented yet.");
            }
            return options;
        }

        /// <summary>
        /// One entry, VideoLibrary; the image lookup and the Option value use the same enum member,
        /// so the picture and the choice stay in step.
        /// </summary>
        private static List<MainMenuOption> GetVideo()
        {
            MainMenuOption videoLibrary = new MainMenuOption();
            videoLibrary.Image = Logic.ImageFactory.GetMenuOptionImage(MenuItemOption.VideoLibrary);
            videoLibrary.Option = MenuItemOption.VideoLibrary;

            List<MainMenuOption> result = new List<MainMenuOption>();
            result.Add(videoLibrary);
            return result;
        }

        /// <summary>
        /// Two entries, in the order TvLive then DVD; the Add order is the order they take in the
        /// item's Options list.
        /// </summary>
        private static List<MainMenuOption> GetTvDVD()
        {
            List<MainMenuOption> options = new List<MainMenuOption>();

            MainMenuOption tv = new MainMenuOption();
            tv.Image = Logic.ImageFactory.GetMenuOptionImage(MenuItemOption.TvLive);
            tv.Option = MenuItemOption.TvLive;
            options.Add(tv);

            MainMenuOption dvd = new MainMenuOption();
            dvd.Image = Logic.ImageFactory.GetMenuOptionImage(MenuItemOption.DVD);
            dvd.Option = MenuItemOption.DVD;
            options.Add(dvd);

            return options;
        }

        /// <summary>
        /// Single PictureLibrary entry, built the same way as GetVideo.
        /// </summary>
        private static List<MainMenuOption> GetPictures()
        {
            MainMenuOption pictureLibrary = new MainMenuOption();
            pictureLibrary.Image = Logic.ImageFactory.GetMenuOptionImage(MenuItemOption.PictureLibrary);
            pictureLibrary.Option = MenuItemOption.PictureLibrary;

            List<MainMenuOption> result = new List<MainMenuOption>();
            result.Add(pictureLibrary);
            return result;
        }

        /// <summary>
        /// Both options are built before the list is created; the Add order then places
        /// MusicLibrary ahead of MusicQueue.
        /// </summary>
        private static List<MainMenuOption> GetMusic()
        {
            MainMenuOption musicLibrary = new MainMenuOption();
            musicLibrary.Image = Logic.ImageFactory.GetMenuOptionImage(MenuItemOption.MusicLibrary);
            musicLibrary.Option = MenuItemOption.MusicLibrary;

            MainMenuOption musicQueue = new MainMenuOption();
            musicQueue.Image = Logic.ImageFactory.GetMenuOptionImage(MenuItemOption.MusicQueue);
            musicQueue.Option = MenuItemOption.MusicQueue;

            List<MainMenuOption> result = new List<MainMenuOption>();
            result.Add(musicLibrary);
            result.Add(musicQueue);

            return result;
        }

        /// <summary>
        /// Single NowPlaying entry.
        /// </summary>
        private static List<MainMenuOption> GetNowPlaying()
        {
            MainMenuOption nowPlaying = new MainMenuOption();
            nowPlaying.Image = Logic.ImageFactory.GetMenuOptionImage(MenuItemOption.NowPlaying);
            nowPlaying.Option = MenuItemOption.NowPlaying;

            List<MainMenuOption> result = new List<MainMenuOption>();
            result.Add(nowPlaying);
            return result;
        }
        #endregion

        /// <summary>
        /// Generate a list of menu options
        /// </summary>
        public static List<MainMenuItem> GetMenuItems()
        {
            // Constructing each item triggers GetMenuOptions and its ImageFactory lookups, so this
            // method loads every option and image for all menus: seven option images in total (1 +
            // 2 + 2 + 1 + 1).
            List<MainMenuItem> menuItems = new List<MainMenuItem>();

            MainMenuItem nowPlaying = new MainMenuItem(MenuTypes.NowPlaying);
            MainMenuItem music = new MainMenuItem(MenuTypes.Music);
            MainMenuItem tvDvd = new MainMenuItem(MenuTypes.TvDvd);
            MainMenuItem video = new MainMenuItem(MenuTypes.Video);
            MainMenuItem picture = new MainMenuItem(MenuTypes.Picture);

            // This Add order, matching the MenuTypes declaration order, is the order of the
            // returned list.
            menuItems.Add(nowPlaying);
            menuItems.Add(music);
            menuItems.Add(tvDvd);
            menuItems.Add(video);
            menuItems.Add(picture);

            return menuItems;
        }
    }
}
