/*
 * Places the map image on screen from a GPS position. GridAndCursorLocationsFromLocation checks
 * the point against the map's corner coordinates and turns it into a pixel offset from the image's
 * top-left corner. UpdateNormalGrid then scrolls the whole image so that pixel sits at screen
 * centre, clamped at the image edges, and moves the cursor over it. UpdateGrid is the public entry
 * and acts only when BitmapSplit is false. All geometry is read from draveDorMap.Instance and the
 * primary screen bounds on every update.
 */
using draveDor.Classes;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace draveDor.Classes
{
	/// <summary>
	/// Holds either 25 tiles or one whole image, chosen by BitmapSplit at construction. Build it
	/// only after LoadMap, since it reads MapPath and the bitmap names from draveDorMap.Instance.
	/// </summary>
	public class draveDorMapImageGrid
	{
		/// <summary>
		/// Set by the constructor to the newest grid, and null until one is built.
		/// </summary>
		public static draveDorMapImageGrid Instance { get; private set; }

		// Membros opcionais
		public Hashtable SplittedImageGrid { get; private set; }
		public draveDorMapImage NormalImageGrid { get; private set; }
		public bool LocationIsOnMap { get; private set; }

		public draveDorMapImageGrid()
		{
			draveDorMapImageGrid.Instance = this;
			// Created even for a single image, so it is never null, though it stays empty in that
			// case.
			this.SplittedImageGrid = new Hashtable();
			int counter = 0;
			if (draveDorMap.Instance.BitmapSplit)
			{
				for (int i = 0; i < 5; i++)
				{
					for (int j = 0; j < 5; j++)
					{
						#region Place where 25 images (within 5x5 grid) are loaded in memory at once, to be used later

						// Keys run from 0 to 24 as i*5 + j, and file names put column j before row
						// i: j=2, i=1 loads BitmapCommonName + "2.1" + BitmapExtension, placed at
						// (2*BitmapPartWidth, 1*BitmapPartHeight).
						this.SplittedImageGrid.Add(counter, new draveDorMapImage(draveDorMap.Instance.MapPath +
							"\\" + draveDorMap.Instance.BitmapCommonName + j + "." + i + draveDorMap.Instance.BitmapExtension));
						((draveDorMapImage)this.SplittedImageGrid[counter]).Image.Location = new Point(j * draveDorMap.Instance.BitmapPartWidth, i * draveDorMap.Instance.BitmapPartHeight);
						counter++;

						#endregion
					}
				}
			}
			else
			{
				this.NormalImageGrid = new draveDorMapImage(draveDorMap.Instance.MapPath +
						"\\" + draveDorMap.Instance.BitmapCommonName + draveDorMap.Instance.BitmapExtension);
			}

			// Stays false until an update finds the point inside the map bounds.
			this.LocationIsOnMap = false;
		}

		public void UpdateGrid(draveDorLocationPoint p_oLocationPoint)
		{
			// When BitmapSplit is set the call does nothing, so LocationIsOnMap and all image
			// positions stay as they were.
			if (!draveDorMap.Instance.BitmapSplit)
			{
				this.UpdateNormalGrid(p_oLocationPoint);
			}
		}

		private void UpdateSplittedGrid(draveDorLocationPoint p_oLocationPoint)
		{	
			Point oLocationPointFromtopLeft;
			bool isOnMap;
			this.GridAndCursorLocationsFromLocation(p_oLocationPoint, out oLocationPointFromtopLeft, out isOnMap);
			this.LocationIsOnMap = isOnMap;

			int x = oLocationPointFromtopLeft.X / draveDorMap.Instance.BitmapPartWidth;
			if ((oLocationPointFromtopLeft.X % draveDorMap.Instance.BitmapPartWidth) > 0)
			{
				x += 1;
			}

			int y = oLocationPointFromtopLeft.Y / draveDorMap.Instance.BitmapPartHeight;
			if ((oLocationPointFromtopLeft.Y % draveDorMap.Instance.BitmapPartHeight) > 0)
			{
				y += 1;
			}

			string imageName = draveDorMap.Instance.BitmapCommonName + x + '.' + y;

			//Swaps the Image for the next tile, whe the tile is not the same as the one displayed
			string filenameLocation = draveDorMap.Instance.MapPath + "\\" + imageName + draveDorMap.Instance.BitmapExtension;
			if (((draveDorMapImage)this.SplittedImageGrid[0]).Path != filenameLocation)
			{
				this.SplittedImageGrid[0] = new draveDorMapImage(filenameLocation);
			}
		}

		private void UpdateNormalGrid(draveDorLocationPoint p_oLocationPoint)
		{
			Point oLocationPointFromtopLeft;
			bool isOnMap;
			this.GridAndCursorLocationsFromLocation(p_oLocationPoint, out oLocationPointFromtopLeft, out isOnMap);
			this.LocationIsOnMap = isOnMap;

			// When the point is off the map, the image and cursor keep their last positions.
			if (this.LocationIsOnMap)
			{
				// The cursor's screen position becomes this pixel plus the image offset, less half
				// the cursor's size; in the x 950 case below, -760 + 950 = 190, right of the 120
				// centre.
				int positionCursorX = oLocationPointFromtopLeft.X;
				int positionCursorY = oLocationPointFromtopLeft.Y;

				#region Define image position in screen
				// The offset puts the cursor pixel at screen centre and is then kept within
				// -(TotalBitmapWidth - screen width) to 0. On a 240-pixel screen with a 1000-pixel
				// map, x 500 gives 120 - 500 = -380, which is kept; x 950 gives -830, clamped to
				// -760; and x 100 gives 20, clamped to 0.
				int gridLocationX = (positionCursorX - (Screen.PrimaryScreen.Bounds.Width / 2)) * -1;
				//Limits what the map "can interpret" in the left
				if (gridLocationX < (draveDorMap.Instance.TotalBitmapWidth - Screen.PrimaryScreen.Bounds.Width) * -1)
				{
					gridLocationX = (draveDorMap.Instance.TotalBitmapWidth - Screen.PrimaryScreen.Bounds.Width) * -1;
				}
				// Limits what the map "can interpret" in the right
				else if (gridLocationX > 0)
				{
					gridLocationX = 0;
				}

				// The same rule applies vertically, using heights.
				int gridLocationY = (positionCursorY - (Screen.PrimaryScreen.Bounds.Height / 2)) * -1;
				//Limits what the map "can interpret" in the bottom
				if (gridLocationY < (draveDorMap.Instance.TotalBitmapHeight - Screen.PrimaryScreen.Bounds.Height) * -1)
				{
					gridLocationY = (draveDorMap.Instance.TotalBitmapHeight - Screen.PrimaryScreen.Bounds.Height) * -1;
				}
				// Limits what the map "can interpret" in the top
				else if (gridLocationY > 0)
				{
					gridLocationY = 0;
				}
				#endregion

				#region Define cursor position on screen, as well as the Grid cursor
				// Define cursor position on screen, as well as the Grid cursor
				int cursorLocationX = gridLocationX + positionCursorX;
				int cursorLocationY = gridLocationY + positionCursorY;
				#endregion


				//Displays the target position on top
				NormalImageGrid.Image.Location = new Point(gridLocationX, gridLocationY);
				//Displays foreground upper layer map/cursor
				draveDorCursor.Instance.Location = new Point(cursorLocationX - draveDorCursor.Instance.Width / 2, cursorLocationY - draveDorCursor.Instance.Height / 2);
			}
		}

		/// <summary>
		/// Outputs (0,0) and false unless the point lies within the chosen corners, edges included.
		/// </summary>
		private void GridAndCursorLocationsFromLocation(draveDorLocationPoint p_oLocationPoint, out Point p_oLocationPointFromtopLeft, out bool p_bLocationIsOnMap)
		{
			// Inicializacao de variaveis e prevencao de Warnings do compilador
			p_oLocationPointFromtopLeft = new Point();
			p_bLocationIsOnMap = false;

			draveDorLocationPoint upperLeftLocationPoint = null;
			draveDorLocationPoint lowerRightLocationPoint = null;

			// Mode 0 expects TopLeft to hold the west longitude and north latitude, and
			// BottomRight to hold the east longitude and south latitude.
			if (draveDorMap.Instance.LocationMode == draveDorMap.LOCATION_MODE_TOP_LEFT_BOTTOM_RIGHT)
			{
				if (p_oLocationPoint.Longitude.DegreesValue >= draveDorMap.Instance.LocationTopLeft.Longitude.DegreesValue &&
					p_oLocationPoint.Longitude.DegreesValue <= draveDorMap.Instance.LocationBottomRight.Longitude.DegreesValue &&
					p_oLocationPoint.Latitude.DegreesValue >= draveDorMap.Instance.LocationBottomRight.Latitude.DegreesValue &&
					p_oLocationPoint.Latitude.DegreesValue <= draveDorMap.Instance.LocationTopLeft.Latitude.DegreesValue)
				{
					p_bLocationIsOnMap = true;
					upperLeftLocationPoint = draveDorMap.Instance.LocationTopLeft;
					lowerRightLocationPoint = draveDorMap.Instance.LocationBottomRight;

				}
				else
				{
					p_bLocationIsOnMap = false;
				}
			}
			else if (draveDorMap.Instance.LocationMode == draveDorMap.LOCATION_MODE_TOP_RIGHT_BOTTOM_LEFT)
			{
				if (p_oLocationPoint.Longitude.DegreesValue >= draveDorMap.Instance.LocationBottomLeft.Longitude.DegreesValue &&
					p_oLocationPoint.Longitude.DegreesValue <= draveDorMap.Instance.LocationTopRight.Longitude.DegreesValue &&
					p_oLocationPoint.Latitude.DegreesValue >= draveDorMap.Instance.LocationBottomLeft.Latitude.DegreesValue &&
					p_oLocationPoint.Latitude.DegreesValue <= draveDorMap.Instance.LocationTopRight.Latitude.DegreesValue)
				{
					p_bLocationIsOnMap = true;
					// Mode 1 builds the corners it lacks: upper-left takes TopRight's latitude
					// with BottomLeft's longitude, and lower-right the reverse, so the pixel maths
					// below treats both modes alike.
					upperLeftLocationPoint = new draveDorLocationPoint(draveDorMap.Instance.LocationTopRight.Latitude,
						draveDorMap.Instance.LocationBottomLeft.Longitude);
					lowerRightLocationPoint = new draveDorLocationPoint(draveDorMap.Instance.LocationBottomLeft.Latitude, 
						draveDorMap.Instance.LocationTopRight.Longitude);

				}
				else
				{
					p_bLocationIsOnMap = false;
				}
			}


			if (p_bLocationIsOnMap)
			{
				// Transforms values from (-180+180, -90+90) to (0+360, 0+180) 
				double upperLongitude = upperLeftLocationPoint.Longitude.DegreesValue + 180;
				double upperLatitude = upperLeftLocationPoint.Latitude.DegreesValue + 90;
				double lowerLongitude = lowerRightLocationPoint.Longitude.DegreesValue + 180;
				double lowerLatitude = lowerRightLocationPoint.Latitude.DegreesValue + 90;

				// Dimensions of area of the screen occupied by the map
				double mapAreaOnScreenWidth = lowerLongitude - upperLongitude;
				double mapAreaOnScreenHeight = upperLatitude - lowerLatitude;

				// Transforms values from (-180+180, -90+90) to (0+360, 0+180) 
				double locationLongitude = p_oLocationPoint.Longitude.DegreesValue + 180 - upperLongitude;
				double locationLatitude = upperLatitude - (p_oLocationPoint.Latitude.DegreesValue + 90);

				// The factors of 1000 cancel, leaving offset * total pixels / span. With edges at
				// 10 and 11 degrees over 1000 pixels, longitude 10.25 gives 250; with latitudes 45
				// and 44 over 800 pixels, latitude 44.5 gives 400. The int cast truncates, and a
				// point on the east or south edge maps to the full width or height.
				double unitPerPixelWidth = mapAreaOnScreenWidth * 1000.0 / draveDorMap.Instance.TotalBitmapWidth;
				double unitPerPixelHeight = mapAreaOnScreenHeight * 1000.0 / draveDorMap.Instance.TotalBitmapHeight;

				int xPixel = (int)(locationLongitude * 1000.0 / unitPerPixelWidth);
				int yPixel = (int)(locationLatitude * 1000.0 / unitPerPixelHeight);

				p_oLocationPointFromtopLeft = new Point(xPixel, yPixel);
			}
		}
	}
}
