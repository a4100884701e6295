/*
 * Keeps an ordered list of palette elements together with the index of the focused one. Add
 * numbers each element by position and hooks its Click event. A click moves focus to the clicked
 * element and raises ElementClickEvent with its color. Next, Prev, Up and Down move focus through
 * the FocusIndex setter, which wraps at both ends. Locate places the elements in a grid of
 * MaxRowSize per row and at most MaxColSize rows.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace SybeVo.Windows.Forms.Palette {
	class PaletteControl : ArrayList, IPaletteControl {

		public int FocusIndex {
			get {
				// An index past the end is reset to 0 before it is returned.
				if (focusIndex > Count - 1) {
					focusIndex = 0;
					return focusIndex;
				}
				if (focusIndex < 0) {
					focusIndex = Count;
					return focusIndex;
				}
				return focusIndex;
			}
			// Clears focus on the old element before wrapping. An empty list therefore throws
			// here. Example with 48 elements: Next from 47 gives 0, Prev from 0 gives 47, and Up
			// from 3 with 8 per row gives 47 rather than the same column.
			set { this[focusIndex].Focused = false;

            if (value > this.Count-1)
            {
				focusIndex = 0;
            }
			else if (value < 0) {
				focusIndex = Count - 1;
			}
			else {
				focusIndex = value;
			}
			this[focusIndex].Focused = true;
			}
		}
		int focusIndex = 0;

		
		public int MaxColSize {
			get { return maxColSize; }
			set { maxColSize = value; }
		}
		public int MaxRowSize {
			get { return maxRowSize; }
			set { maxRowSize = value; }
		}

		int maxColSize = 0;
		int maxRowSize = 0;

		public int ColMargin {
			get { return colMargin; }
			set { colMargin = value;} }

		public int RowMargin {
			get { return rowMargin; }
			set { rowMargin = value;} }

		int colMargin = 10;
		int rowMargin = 10;

		
		public event ElementClickEventHandler ElementClickEvent;
		private void ElementClick(object sender, EventArgs e) {
			ElementClickEventArgs args = new ElementClickEventArgs();
			args.ForeColor = ((IPaletteElement)sender).ForeColor;
			// Focus follows a click only when at least one handler is subscribed.
			if (ElementClickEvent != null) {
				FocusIndex = ((IPaletteElement)sender).Index;
				ElementClickEvent(this, args);
			}
		}

		public new IPaletteElement this[int index] {
			get { return (IPaletteElement)base[index]; }
			set { base[index] = value; }
		}
		/// <summary>
		/// Index is set to the current Count before adding, so it equals the element's position.
		/// Each element must be a Control, or the cast throws before anything is added.
		/// </summary>
		public new int Add(IPaletteElement value) {
			value.ParentControl = this;
			((Control)value).Click += new EventHandler(ElementClick);
			value.Index = this.Count;
			return base.Add(value);
		}
				

		/// <summary>
		/// Any exception, for example from an empty list, is swallowed so focus changes never
		/// propagate errors.
		/// </summary>
		public void GotFocus() {
			try {
				this[FocusIndex].GotFocus();
			}
			catch { }
		}
		public void LostFocus() {
			try {
				this[FocusIndex].LostFocus();
			}
			catch { }


		}
		public int Next() {
			FocusIndex++;
			return FocusIndex;
		}
		public int Prev() {
			FocusIndex--;
			return FocusIndex;
		}
		/// <summary>
		/// Up and Down step by MaxRowSize, the same elements-per-row value that Locate uses for the
		/// grid width.
		/// </summary>
		public int Up() {
			FocusIndex -= maxRowSize;
			return FocusIndex;
		}
		public int Down() {
			FocusIndex += maxRowSize;
			return FocusIndex;
		}
		public Color GetColor() {
			return this[FocusIndex].ForeColor;
		}

		/// <summary>
		/// Places elements row by row. For example, with MaxRowSize 8, 20-pixel elements and
		/// margins of 10, index 8 starts the second row at (x, y+30). Placement stops once
		/// MaxColSize rows are full, and later elements get no bounds or parent. With MaxColSize
		/// left at 0, only the first element is placed.
		/// </summary>
		public void Locate(Control parent, int x, int y) {

            int j = 0; int i = 0;
			
			for(int index=0; index<Count; index++) {
				this[index].Bounds = 
					new Rectangle(
                        (RowMargin + this[index].Height) * i + x,
                        (ColMargin + this[index].Width) * j + y,
                        this[index].Width,
						this[index].Height);

				this[index].Parent = parent;

                i++;
                if (i + 1 > MaxRowSize)
                {
                    i = 0;
                    j++;
                }
                if (j + 1 > MaxColSize)
                {
                    return;
                }

			}
		}


	}

}
