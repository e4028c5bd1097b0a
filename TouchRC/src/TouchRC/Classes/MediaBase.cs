/*
 * Holds one media track's state (total and elapsed time, title, a play flag and an image) as plain
 * get/set properties over private fields. The copy constructor copies each value through those
 * properties, so both objects share the same image reference.
 */
using System;
using Microsoft.Drawing;

namespace TouchRC.Classes {
    public class MediaBase  {
      TimeSpan _totalTrackTime;
      TimeSpan _currentTrackTime;
      string _title;
      bool _playState;
      IImage _image;

      public MediaBase() {

      }

      /// <summary>
      /// Passing null throws a NullReferenceException at the first property read.
      /// </summary>
      public MediaBase(MediaBase media) {
        TotalTrackTime = media.TotalTrackTime;
        CurrentTrackTime = media.CurrentTrackTime;
        Title = media.Title;
        PlayState = media.PlayState;
        Image = media.Image;
      }

			public TimeSpan TotalTrackTime {
				get { return _totalTrackTime; }
				set { _totalTrackTime = value; }
			}

			public TimeSpan CurrentTrackTime {
				get { return _currentTrackTime; }
				set { _currentTrackTime = value; }
			}

			public string Title {
				get { return _title; }
				set { _title = value; }
			}

			public bool PlayState {
				get { return _playState; }
				set { _playState = value; }
			}

      public IImage Image {
        get { return _image; }
        set { _image = value; }
      }

      /// <summary>
      /// Returns null while Title is unset, which matters wherever this object is shown as text.
      /// </summary>
      public override string ToString() {
        return Title;
      }
    }
}
