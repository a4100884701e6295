/*
 * Lets the user pick a colour by index. The index lives in one NumericUpDown and is mirrored into
 * two trackbars, a colour swatch, read-only R, G and B boxes and a list of typical colours. The
 * trackbars and the list each write only to that numeric value. Its ValueChanged handler then
 * pushes the number back out to the swatch, the text boxes and the matching trackbar, so every
 * input path converges on one handler. The constructor must set resMan and ls before
 * InitializeComponent runs. Load copies the inherited Index in and lays out the form, and Closing
 * writes Color and Index back according to DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;

namespace SybeVo.Windows.Forms {
	public sealed class BaseHueDialogPPC : BaseHueDialog	{
    /// <summary>
    /// Image drawn under the mono trackbar, which spans 0 to 255; BaseHue_Color_ColorBar plays the
    /// same role under the colour trackbar, which spans 256 to 511.
    /// </summary>
    private PictureBox BaseHue_Mono_ColorBar;
    private TrackBar BaseHue_Mono_TrackBar;
    /// <summary>
    /// Holds the selected index. Its Maximum is int.MaxValue while the two trackbars together cover
    /// only 0 to 511, so values from 512 up are accepted but are not drawn by
    /// BaseHueValue_ValueChanged.
    /// </summary>
    private NumericUpDown BaseHue_Value;
    private PictureBox BaseHue_Color_ColorBar;
    private TrackBar BaseHue_Color_TrackBar;
    /// <summary>
    /// Disabled button used as a swatch: its BackColor is the colour for the current index, and the
    /// R, G and B boxes read their numbers from that BackColor.
    /// </summary>
    private Button BaseHue_Color;
    private TextBox BaseHue_R;
    private Label BaseHue_R_Label;
    private TextBox BaseHue_G;
    private Label BaseHue_G_Label;
    private TextBox BaseHue_B;
    private Label BaseHue_B_Label;
    private ComboBox BaseHue_TypicalColor;
    private MainMenu mainMenu1;
    private MenuItem MenuCancel;
    private MenuItem MenuAction;

		public BaseHueDialogPPC() {
			//
			// instance of CultureInfo
			//
      culture = CultureInfo.CurrentCulture;
			//
			// instance of ResourceManager
			//
			resMan = new ResourceManager("ColorDialog.ColorDialog", GetType().Assembly);					
			//
			// instance of LoadString
			//
			ls = new LoadString(SybeVo.WMDevice.ColorDialog.PlatformInfo.GetPlatform(), SybeVo.WMDevice.ColorDialog.PlatformInfo.GetPlatformEdition(SybeVo.WMDevice.ColorDialog.PlatformInfo.GetPlatform()));			
			// InitializeComponent reads resMan, ls and DisplayExpand, so the assignments above
			// must come first.
			InitializeComponent();
      // Selecting the first typical colour raises SelectedIndexChanged, which moves the value to
      // that colour's number; the next two lines then overwrite it while the list keeps showing
      // its first entry.
      BaseHue_TypicalColor.SelectedIndex = 0;
      // NumericUpDown raises ValueChanged only when the value differs, so stepping through 1
      // before 0 makes the handler run for 0 and fill the swatch, R, G, B and the mono trackbar
      // even if the value was already 0.
      BaseHue_Value.Value = 1;
      BaseHue_Value.Value = 0;
      // The arrow-key handlers below move focus between the trackbars, the value box and the list
      // starting from here.
      BaseHue_Mono_TrackBar.Focus();
		}

		private void InitializeComponent () {
			//
			// BaseHue_R
			//
      BaseHue_R = new TextBox();
      // Setting Parent adds the control to the form; its position is set later by SetForm.
      BaseHue_R.Parent = this;

			//
			// BaseHue_R_Label
			//
      BaseHue_R_Label = new Label();
      BaseHue_R_Label.Parent = this;

			//
			// BaseHue_G
			//
      BaseHue_G = new TextBox();
      BaseHue_G.Parent = this;

			//
			// BaseHue_G_Label
			//
      BaseHue_G_Label = new Label();
      BaseHue_G_Label.Parent = this;

			//
			// BaseHue_B
			//
      BaseHue_B = new TextBox();
      BaseHue_B.Parent = this;

			//
			// BaseHue_B_Label
			//
      BaseHue_B_Label = new Label();
      BaseHue_B_Label.Parent = this;

			//
			// BaseHue_TypicalColor
			//
      BaseHue_TypicalColor = new ComboBox();
      BaseHue_TypicalColor.Parent = this;

			//
			// BaseHue_Mono_ColorBar
			//
      BaseHue_Mono_ColorBar = new PictureBox();
      BaseHue_Mono_ColorBar.Parent = this;

			//
			// BaseHue_Color_ColorBar
			//
      BaseHue_Color_ColorBar = new PictureBox();
      BaseHue_Color_ColorBar.Parent = this;

			//
			// BaseHue_Color
			//
      BaseHue_Color = new Button();
      BaseHue_Color.Parent = this;

			//
			// BaseHue_Color_TrackBar
			//
      BaseHue_Color_TrackBar = new TrackBar();
      BaseHue_Color_TrackBar.Parent = this;

			//
			// BaseHue_Mono_TrackBar
			//
      BaseHue_Mono_TrackBar = new TrackBar();
      BaseHue_Mono_TrackBar.Parent = this;

			//
			// BaseHue_Value
			//
      BaseHue_Value = new NumericUpDown();
      BaseHue_Value.Parent = this;

      // The mono range is 0 to 255 with the default Minimum of 0; the handler is attached only
      // after Maximum is set.
      BaseHue_Mono_TrackBar.Maximum = 255;
      BaseHue_Mono_TrackBar.TickFrequency = 32;
      BaseHue_Mono_TrackBar.ValueChanged += new EventHandler(BaseHue_TrackBar_ValueChanged);
			BaseHue_Mono_TrackBar.KeyDown += new System.Windows.Forms.KeyEventHandler(BaseHue_TrackBar_Mono_KeyDown);
			// Colour bars are laid out 206 by 22 times DisplayExpand, so at DisplayExpand 2 the
			// 412x44 image matches its 412 by 44 box; any other value uses the 206x22 image.
			if(DisplayExpand == 2) {
        BaseHue_Mono_ColorBar.Image = (Image)resMan.GetObject("BaseHue_Mono_ColorBar-412x44.Image");
      } else {
        BaseHue_Mono_ColorBar.Image = (Image)resMan.GetObject("BaseHue_Mono_ColorBar-206x22.Image");
      }

      // The colour range 256 to 511 continues the mono range, so each index up to 511 belongs to
      // exactly one trackbar. Value is set to 256 before the ValueChanged handler is attached, so
      // this starting position does not touch BaseHue_Value.
      BaseHue_Color_TrackBar.Maximum = 511;
      BaseHue_Color_TrackBar.Minimum = 256;
      BaseHue_Color_TrackBar.Value = 256;
      BaseHue_Color_TrackBar.TickFrequency = 32;
      // Both trackbars share one handler, which copies the sender's value into BaseHue_Value.
      BaseHue_Color_TrackBar.ValueChanged += new EventHandler(BaseHue_TrackBar_ValueChanged);
			BaseHue_Color_TrackBar.KeyDown += new System.Windows.Forms.KeyEventHandler(BaseHue_TrackBar_Color_KeyDown);
			if(DisplayExpand == 2) {
        BaseHue_Color_ColorBar.Image = (Image)resMan.GetObject("BaseHue_Color_ColorBar-412x44.Image");
      } else {
        BaseHue_Color_ColorBar.Image = (Image)resMan.GetObject("BaseHue_Color_ColorBar-206x22.Image");
      }
			BaseHue_R_Label.Text = ls.R;
			BaseHue_R_Label.Font = new Font(FontFamily.GenericSansSerif,9F,(System.Drawing.FontStyle.Regular));
			// Display only; BaseHueValue_ValueChanged writes these three boxes.
			BaseHue_R.ReadOnly = true;
			BaseHue_R.Font = new Font(FontFamily.GenericSansSerif,9F,(System.Drawing.FontStyle.Regular));

			BaseHue_G_Label.Text = ls.G;
			BaseHue_G_Label.Font = new Font(FontFamily.GenericSansSerif,9F,(System.Drawing.FontStyle.Regular));
			BaseHue_G.ReadOnly = true;
			BaseHue_G.Font = new Font(FontFamily.GenericSansSerif,9F,(System.Drawing.FontStyle.Regular));

			BaseHue_B_Label.Text = ls.B;
			BaseHue_B_Label.Font = new Font(FontFamily.GenericSansSerif,9F,(System.Drawing.FontStyle.Regular));
			BaseHue_B.ReadOnly = true;
			BaseHue_B.Font = new Font(FontFamily.GenericSansSerif,9F,(System.Drawing.FontStyle.Regular));

			BaseHue_Color.BackColor = System.Drawing.SystemColors.Window;
			BaseHue_Color.Enabled = false;

			BaseHue_Value.Maximum = int.MaxValue;
      BaseHue_Value.ValueChanged += new EventHandler(BaseHueValue_ValueChanged);
			BaseHue_Value.KeyDown += new System.Windows.Forms.KeyEventHandler(BaseHue_Value_KeyDown);
			// Item order matters: SelectedIndex is passed unchanged to
			// BaseHueIndex.GetTypicalColorNumber, so inserting or reordering entries changes which
			// number each name selects.
			BaseHue_TypicalColor.Items.Add(ls.DarkRed);
			BaseHue_TypicalColor.Items.Add(ls.Green);
			BaseHue_TypicalColor.Items.Add(ls.DarkYellow);
			BaseHue_TypicalColor.Items.Add(ls.DarkBlue);
			BaseHue_TypicalColor.Items.Add(ls.Violet);
			BaseHue_TypicalColor.Items.Add(ls.Teal);
			BaseHue_TypicalColor.Items.Add(ls.GrayQuarter);
			BaseHue_TypicalColor.Items.Add(ls.GrayHalf);
			BaseHue_TypicalColor.Items.Add(ls.Red);
			BaseHue_TypicalColor.Items.Add(ls.BrightGreen);
			BaseHue_TypicalColor.Items.Add(ls.Yellow);
			BaseHue_TypicalColor.Items.Add(ls.Blue);
			BaseHue_TypicalColor.Items.Add(ls.Pink);
			BaseHue_TypicalColor.Items.Add(ls.Turquoise);
			BaseHue_TypicalColor.KeyDown +=new System.Windows.Forms.KeyEventHandler(BaseHue_TypicalColor_KeyDown);
      BaseHue_TypicalColor.SelectedIndexChanged += new EventHandler(BaseHue_TypicalColor_SelectedIndexChanged);
			BaseHue_TypicalColor.Font = new Font(FontFamily.GenericSansSerif,9F,(System.Drawing.FontStyle.Regular));
			// Clicking Select or Cancel sets DialogResult, which Form_Closing reads to commit or
			// clear the result.
			mainMenu1 = new MainMenu();
			MenuCancel = new MenuItem();
			MenuAction = new MenuItem();
			MenuAction.Text = ls.Select;
			MenuAction.Click += new System.EventHandler(MenuAction_Click);
			MenuCancel.Text = ls.Cancel;
			MenuCancel.Click += new System.EventHandler(MenuCancel_Click);
			mainMenu1.MenuItems.Add(MenuAction);
			mainMenu1.MenuItems.Add(MenuCancel);
			Menu = mainMenu1;
			Text = ls.Color;
			Load += new System.EventHandler(Form_Load);
			Closing += new CancelEventHandler(Form_Closing);
      Font = new Font(FontFamily.GenericSansSerif,9F,(System.Drawing.FontStyle.Regular));
			// With no control box, the two menu items are the only places this code sets
			// DialogResult.
			ControlBox = false;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;			
		}

    protected void Form_Load(object sender, EventArgs e) {
      // Resize is hooked here, so SetForm runs once below for the first layout and again on every
      // later resize.
      Resize += new System.EventHandler(Form_Resize);
			// Reapplies the form's Font to each text control so they match it when the form is
			// shown.
			BaseHue_R.Font = this.Font;
			BaseHue_G.Font = this.Font;
			BaseHue_B.Font = this.Font;
			BaseHue_R_Label.Font = this.Font;
			BaseHue_G_Label.Font = this.Font;
			BaseHue_B_Label.Font = this.Font;
			BaseHue_TypicalColor.Font = this.Font;
			// Loads the inherited Index. If it equals the current value no event fires, which is
			// fine because the constructor already drew index 0. Otherwise the ValueChanged
			// handler syncs every control.
			BaseHue_Value.Value = Index;

			//
			// Choose to adjust the layout.
			//
			SetForm();

			// Repaints the invalidated areas at once so the new layout shows immediately.
			this.Update();
		}

    private void Form_Closing(object sender, CancelEventArgs e) {
			// Only OK and Cancel are handled; any other DialogResult leaves Color and Index as
			// they were.
			switch(this.DialogResult) {
				case DialogResult.OK:
					// The colour is derived from the final numeric value rather than from the
					// swatch, so an index of 512 or more still goes through BaseHueIndex.Get here.
					Color = BaseHueIndex.Get(Convert.ToInt32(BaseHue_Value.Value));
					Index = Convert.ToInt32(BaseHue_Value.Value);
				break;
				case DialogResult.Cancel:
					// Cancel resets both results instead of keeping the values the dialog was
					// opened with.
					Color = Color.Empty;
					Index = 0;
				break;
			}
		}

    private void Form_Resize(object sender, EventArgs e) {
			SetForm();
		}

		//
		// Adjust the layout of the form.
 		//
		protected void SetForm() {
			// Layout depends on the primary screen, not on the form: portrait when the screen
			// bounds are taller than wide, landscape otherwise. Every size scales by
			// DisplayExpand, and each control's top is taken from the Bottom of a control placed
			// earlier, so these assignments must keep their order.
			int ResolutionX = Screen.PrimaryScreen.Bounds.Width;
			int ResolutionY = Screen.PrimaryScreen.WorkingArea.Height;
			if(Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width) {
				// Centres the 206-wide bar: a screen width of 240 at DisplayExpand 1 gives (240 -
				// 206) / 2 = 17, and 480 at DisplayExpand 2 gives (480 - 412) / 2 = 34.
				int wmd_left = (ResolutionX - (206 * DisplayExpand)) / 2;
				// Trackbars are 228 wide, 22 more than the bars, so starting 11 further left lets
				// each trackbar overhang its bar by 11 on both sides; with wmd_left 17 this gives
				// 6.
				int wmd_dleft = wmd_left - 11 * DisplayExpand;
				// Right-hand column for the list and the R, G, B labels, with the text boxes 21
				// further right: 17 + 94 = 111 and 111 + 21 = 132 at DisplayExpand 1.
				int pro_left = wmd_left + 94 * DisplayExpand;
				int pro_tleft = pro_left + 21 * DisplayExpand;

				BaseHue_Mono_TrackBar.Bounds = new Rectangle(
					wmd_dleft , 20 * DisplayExpand, 
					228 * DisplayExpand, 39 * DisplayExpand);
				// The bar's top is the trackbar's Bottom minus 6, so it overlaps the trackbar's
				// lower edge. Example: a top of 20 and a height of 39 give a Bottom of 59, so the
				// bar starts at 53.
				BaseHue_Mono_ColorBar.Bounds = new Rectangle(
					wmd_left , BaseHue_Mono_TrackBar.Bottom - (6 * DisplayExpand), 
					206 * DisplayExpand, 22 * DisplayExpand);
				BaseHue_Color_TrackBar.Bounds = new Rectangle(
					wmd_dleft , BaseHue_Mono_ColorBar.Bottom + (7 * DisplayExpand), 
					228 * DisplayExpand, 39 * DisplayExpand);
				BaseHue_Color_ColorBar.Bounds = new Rectangle(
					wmd_left , BaseHue_Color_TrackBar.Bottom - (6 * DisplayExpand), 
					206 * DisplayExpand, 22 * DisplayExpand);
				// The value box and the list share one row, 14 below the colour bar.
				BaseHue_Value.Bounds = new Rectangle(
					wmd_left, BaseHue_Color_ColorBar.Bottom + (14 * DisplayExpand), 
					80 * DisplayExpand, 22 * DisplayExpand);
				BaseHue_TypicalColor.Bounds = new Rectangle(
					pro_left , BaseHue_Color_ColorBar.Bottom + (14 * DisplayExpand), 
					112 * DisplayExpand, 22 * DisplayExpand);
				// In portrait the swatch is 80 by 72, under the value box and beside the R, G and
				// B column.
				BaseHue_Color.Bounds = new Rectangle(
					wmd_left, BaseHue_Value.Bottom + (11 * DisplayExpand), 
					80 * DisplayExpand, 72 * DisplayExpand);
				// Each label sits 3 lower than its text box (offsets of 14 against 11, and later 6
				// against 3), which lines up the 20-high label with the 21-high box.
				BaseHue_R_Label.Bounds = new Rectangle(
					pro_left , BaseHue_Value.Bottom + (14 * DisplayExpand), 
					20 * DisplayExpand, 20 * DisplayExpand);
				BaseHue_R.Bounds = new Rectangle(
					pro_tleft , BaseHue_Value.Bottom + (11 * DisplayExpand), 
					44 * DisplayExpand, 21 * DisplayExpand);
				BaseHue_G_Label.Bounds = new Rectangle(
					pro_left , BaseHue_R_Label.Bottom + (6 * DisplayExpand), 
					20 * DisplayExpand, 20 * DisplayExpand);
				BaseHue_G.Bounds = new Rectangle(
					pro_tleft , BaseHue_R_Label.Bottom + (3 * DisplayExpand),
					44 * DisplayExpand, 21 * DisplayExpand);
				BaseHue_B_Label.Bounds = new Rectangle(
					pro_left , BaseHue_G_Label.Bottom + (6 * DisplayExpand), 
					20 * DisplayExpand, 20 * DisplayExpand);
				BaseHue_B.Bounds = new Rectangle(
					pro_tleft , BaseHue_G_Label.Bottom + (3 * DisplayExpand),
					44 * DisplayExpand, 21 * DisplayExpand);
			} else {
				// In landscape the value box and list form the top row, the trackbars and bars sit
				// below them, and the swatch and RGB boxes form a column on the right. left_top
				// and left_bottom are x positions (20 and 9 at DisplayExpand 1), again 11 apart
				// for the trackbar overhang.
				int left_top = 20 * DisplayExpand;
				int left_bottom = 9 * DisplayExpand;
				int left_right = left_top + 94 * DisplayExpand;
				// At DisplayExpand 1 this is 9 + 238 = 247, right of the trackbars, which end at 9
				// + 228 = 237.
				int right_left = left_bottom + 238 * DisplayExpand;

				BaseHue_Value.Bounds = new Rectangle(
					left_top, 20 * DisplayExpand, 
					80 * DisplayExpand, 22 * DisplayExpand);
				BaseHue_TypicalColor.Bounds = new Rectangle(
					left_right , 20 * DisplayExpand, 
					112 * DisplayExpand, 22 * DisplayExpand);
				BaseHue_Mono_TrackBar.Bounds = new Rectangle(
					left_bottom , BaseHue_Value.Bottom + (10 * DisplayExpand), 
					228 * DisplayExpand, 39 * DisplayExpand);
				BaseHue_Mono_ColorBar.Bounds = new Rectangle(
					left_top , BaseHue_Mono_TrackBar.Bottom - (6 * DisplayExpand), 
					206 * DisplayExpand, 22 * DisplayExpand);
				BaseHue_Color_TrackBar.Bounds = new Rectangle(
					left_bottom , BaseHue_Mono_ColorBar.Bottom + (7 * DisplayExpand), 
					228 * DisplayExpand, 39 * DisplayExpand);
				BaseHue_Color_ColorBar.Bounds = new Rectangle(
					left_top , BaseHue_Color_TrackBar.Bottom - (6 * DisplayExpand), 
					206 * DisplayExpand, 22 * DisplayExpand);
				// The swatch is 65 square here, and the text boxes end at the same edge: 21 + 44 =
				// 65.
				BaseHue_Color.Bounds = new Rectangle(
					right_left , 20 * DisplayExpand, 
					65 * DisplayExpand, 65 * DisplayExpand);
				BaseHue_R_Label.Bounds = new Rectangle(
					right_left , BaseHue_Color.Bottom + (15 * DisplayExpand), 
					20 * DisplayExpand, 20 * DisplayExpand);
				BaseHue_R.Bounds = new Rectangle(
					right_left + (21 * DisplayExpand), BaseHue_Color.Bottom + (12 * DisplayExpand), 
					44 * DisplayExpand, 21 * DisplayExpand);
				BaseHue_G_Label.Bounds = new Rectangle(
					right_left , BaseHue_R_Label.Bottom + (6 * DisplayExpand), 
					20 * DisplayExpand, 20 * DisplayExpand);
				BaseHue_G.Bounds = new Rectangle(
					right_left + (21 * DisplayExpand), BaseHue_R_Label.Bottom + (3 * DisplayExpand),
					44 * DisplayExpand, 21 * DisplayExpand);
				BaseHue_B_Label.Bounds = new Rectangle(
					right_left , BaseHue_G_Label.Bottom + (6 * DisplayExpand), 
					20 * DisplayExpand, 20 * DisplayExpand);
				BaseHue_B.Bounds = new Rectangle(
					right_left + (21 * DisplayExpand), BaseHue_G_Label.Bottom + (3 * DisplayExpand),
					44 * DisplayExpand, 21 * DisplayExpand);
			}
		}

		/// <summary>
		/// Setting DialogResult on the dialog closes it, and Form_Closing then clears Color and
		/// Index.
		/// </summary>
		private void MenuCancel_Click(object sender, System.EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Closing after OK makes Form_Closing store the colour and index of the current value.
		/// </summary>
		private void MenuAction_Click(object sender, System.EventArgs e) {
			this.DialogResult = DialogResult.OK;
		}

    /// <summary>
    /// At 255, the end of the mono range, Right moves focus and the value to the colour trackbar at
    /// 256, so the arrow keys walk straight from one bar into the next. The key is not marked
    /// handled, so the trackbar still receives it.
    /// </summary>
    private void BaseHue_TrackBar_Mono_KeyDown(object sender, KeyEventArgs e) {
      switch(e.KeyCode) {
        case Keys.Right:
          if(BaseHue_Value.Value == 255) {
            BaseHue_Color_TrackBar.Focus();
            BaseHue_Value.Value = 256;
          }
        break;
        // Up and Down on the trackbars move focus vertically: mono up to the list and down to the
        // colour trackbar.
        case Keys.Up:
          BaseHue_TypicalColor.Focus();
        break;
        case Keys.Down:
          BaseHue_Color_TrackBar.Focus();
        break;
      }
    }

    private void BaseHue_TrackBar_Color_KeyDown(object sender, KeyEventArgs e) {
      switch(e.KeyCode) {
        case Keys.Left:
          // Mirrors the mono handler: at 256, Left steps back to the mono trackbar at 255.
          if(BaseHue_Value.Value == 256) {
            BaseHue_Mono_TrackBar.Focus();
            BaseHue_Value.Value = 255;
          }
        break;
        case Keys.Up:
          BaseHue_Mono_TrackBar.Focus();
        break;
        case Keys.Down:
          BaseHue_Value.Focus();
        break;
      }
    }

		private void BaseHue_Value_KeyDown(object sender, KeyEventArgs e) {
      switch(e.KeyCode) {
        case Keys.Right:
          BaseHue_TypicalColor.Focus();
          // Marked handled so the arrow acts only as navigation in the value box.
          e.Handled = true;
        break;
        case Keys.Left:
          BaseHue_Color_TrackBar.Focus();
          e.Handled = true;
        break;
      }
    }

    /// <summary>
    /// Right goes from the list back to the mono trackbar, and Left goes back to the value box.
    /// </summary>
    private void BaseHue_TypicalColor_KeyDown(object sender, KeyEventArgs e) {
      switch(e.KeyCode) {
        case Keys.Right:
          BaseHue_Mono_TrackBar.Focus();
          e.Handled = true;
        break;
        case Keys.Left:
          BaseHue_Value.Focus();
          e.Handled = true;
        break;
      }
    }

    private void BaseHue_TrackBar_ValueChanged(object sender, EventArgs e) {
      // Setting the numeric value raises BaseHueValue_ValueChanged, which assigns the same number
      // back to this trackbar; that value has not changed, so the round trip stops there.
      BaseHue_Value.Value = ((TrackBar)sender).Value;
    }

    private void BaseHueValue_ValueChanged(object sender, EventArgs e) {
      // The decimal always fits in an int because Maximum is int.MaxValue.
      int index = (int)((NumericUpDown)sender).Value;
      // Indexes of 512 and above leave the swatch, the R, G, B boxes and both trackbars unchanged,
      // so they keep showing the previous colour.
      if (index < 512) {
        BaseHue_Color.BackColor = BaseHueIndex.Get(index);
        BaseHue_R.Text = BaseHue_Color.BackColor.R.ToString();
        BaseHue_G.Text = BaseHue_Color.BackColor.G.ToString();
        BaseHue_B.Text = BaseHue_Color.BackColor.B.ToString();
      }
      // Below 256 the mono trackbar follows the value, and from 256 to 511 the colour trackbar
      // does; the other trackbar keeps its last position.
      if (index < 256) {
        BaseHue_Mono_TrackBar.Value = index;
      } else {
        if (index < 512) 
        BaseHue_Color_TrackBar.Value = index;
      }
    }

    private void BaseHue_TypicalColor_SelectedIndexChanged(object sender, EventArgs e) {
      // The typical colour's number enters through BaseHue_Value, so it updates the swatch and the
      // trackbars exactly like a manual edit.
      BaseHue_Value.Value = Convert.ToDecimal(BaseHueIndex.GetTypicalColorNumber(BaseHue_TypicalColor.SelectedIndex));
    }
	}
}
