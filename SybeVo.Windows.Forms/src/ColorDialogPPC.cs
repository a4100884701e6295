using System;
using System.Drawing;
using System.Windows.Forms;
using SybeVo.Windows.Forms.Palette;

namespace SybeVo.Windows.Forms {
	/// <summary>
  /// This class is a dialog to choice a color for PocketPC
  /// and subclass of ColorDialog.
	/// </summary>
  public sealed class ColorDialogPPC : ColorDialog {
		
		#region private field
		
		/// <summary>
		/// Records whether the grid or the custom panel was used last, so Select knows which colour
		/// to return.
		/// </summary>
		enum ColorSelectType {
      PaletteControl,
      CustomPalette
    }

    private Panel CustomPalette;
    private Button Color_Sample;
    private Label Color_Label_R;
    private Label Color_Label_G;
    private Label Color_Label_B;
    private NumericUpDown Color_R;
    private NumericUpDown Color_G;
    private NumericUpDown Color_B;
    private ComboBox Color_Selector;
    /// <summary>
    /// This hidden text box takes the key input while the grid has focus, because the panel itself
    /// does not take key focus.
    /// </summary>
    private TextBox DummyBox;

    // Flag to identify the selected color.
    // This variable is used at a call of MenuAction_Click.
    private ColorSelectType selectType = ColorSelectType.PaletteControl;
		#endregion

		
		#region Constructor

    //Constructer
    public ColorDialogPPC() {}
		#endregion



		#region Protected and internal methods
		
    // Puts a form on screen.
    protected override void InitializeComponent() {
      //Creates the component.
      this.CustomPalette = new Panel();
      this.Color_Sample = new Button();
      this.Color_Label_R = new Label();
      this.Color_Label_G = new Label();
      this.Color_Label_B = new Label();
      this.Color_R = new NumericUpDown();
      this.Color_G = new NumericUpDown();
      this.Color_B = new NumericUpDown();
      this.Color_Selector = new ComboBox();

      this.DummyBox = new TextBox();

      // DummyBox receives the key input for the palette.
      this.DummyBox.Parent = this;
      this.CustomPalette.Parent = this;
      this.DummyBox.Bounds = Rectangle.Empty;
      this.DummyBox.KeyDown += new KeyEventHandler( DummyBox_KeyDown );
      this.DummyBox.LostFocus += new EventHandler( DummyBox_LostFocus );
      this.DummyBox.GotFocus += new EventHandler( DummyBox_GotFocus );

      //This control is ComboBox.
      this.Color_Selector.Items.Add( ls.Black );
      this.Color_Selector.Items.Add( ls.DarkRed );
      this.Color_Selector.Items.Add( ls.Green );
      this.Color_Selector.Items.Add( ls.DarkYellow );
      this.Color_Selector.Items.Add( ls.DarkBlue );
      this.Color_Selector.Items.Add( ls.Violet );
      this.Color_Selector.Items.Add( ls.Teal );
      this.Color_Selector.Items.Add( ls.GrayQuarter );
      this.Color_Selector.Items.Add( ls.GrayHalf );
      this.Color_Selector.Items.Add( ls.Red );
      this.Color_Selector.Items.Add( ls.BrightGreen );
      this.Color_Selector.Items.Add( ls.Yellow );
      this.Color_Selector.Items.Add( ls.Blue );
      this.Color_Selector.Items.Add( ls.Pink );
      this.Color_Selector.Items.Add( ls.Turquoise );
      this.Color_Selector.Items.Add( ls.White );
      this.Color_Selector.KeyDown += new KeyEventHandler( Color_Selector_KeyDown );
      this.Color_Selector.SelectedIndexChanged += new EventHandler(Color_Selector_SelectedIndexChanged);
      this.Color_Selector.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
      //This control is Button.
      this.Color_Sample.Click += new EventHandler(Color_Sample_Click);
      
      this.Color_Label_R.Text = ls.R;
      this.Color_Label_R.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
      this.Color_Label_G.Text = ls.G;
      this.Color_Label_G.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
      this.Color_Label_B.Text = ls.B;
      this.Color_Label_B.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);

      //This control is NumericUpDown.
      this.Color_R.Minimum = 0;
      this.Color_R.Maximum = 255;
      this.Color_R.KeyDown += new KeyEventHandler( Color_R_KeyDown );
      this.Color_R.ValueChanged += new EventHandler(Color_Change);
      this.Color_G.Minimum = 0;
      this.Color_G.Maximum = 255;
      this.Color_G.KeyDown += new KeyEventHandler( Color_G_KeyDown );
      this.Color_G.ValueChanged += new EventHandler(Color_Change);
      this.Color_B.Minimum = 0;
      this.Color_B.Maximum = 255;
      this.Color_B.KeyDown += new KeyEventHandler( Color_B_KeyDown );
      this.Color_B.ValueChanged += new EventHandler(Color_Change);
      
      //Execute InitializeComponent method of the parent node.
      base.InitializeComponent();
      //Override KeyDown of base class to remove it.
      this.KeyDown -= new KeyEventHandler( base.ColorDialog_KeyDown );
    }

    // Puts Color palette on screen,
    internal override void InitializePalettes(IPaletteControl paletteController, Panel panel) {
      //Puts an original palette.
      this.Color_Selector.Parent = this.CustomPalette;
      this.Color_Sample.Parent = this.CustomPalette;
      this.Color_Label_R.Parent = this.CustomPalette;
      this.Color_Label_G.Parent = this.CustomPalette;
      this.Color_Label_B.Parent = this.CustomPalette;
      this.Color_R.Parent = this.CustomPalette;
      this.Color_G.Parent = this.CustomPalette;
      this.Color_B.Parent = this.CustomPalette;
      // The custom panel layout is 139 units wide; the landscape layout in SetForm uses the same
      // width.
      this.Color_Selector.Bounds = new Rectangle( 3*DisplayExpand, 3*DisplayExpand, 136*DisplayExpand, 20*DisplayExpand );
      this.Color_Sample.Bounds = new Rectangle( 3*DisplayExpand, 31*DisplayExpand, 50*DisplayExpand, 60*DisplayExpand );
      this.Color_Sample.BackColor = Color.White;
      this.Color_Label_R.Bounds = new Rectangle( 56*DisplayExpand, 31*DisplayExpand, 10*DisplayExpand, 20*DisplayExpand );
      this.Color_Label_G.Bounds = new Rectangle( Color_Label_R.Bounds.X, 51*DisplayExpand, 10*DisplayExpand, 20*DisplayExpand );
      this.Color_Label_B.Bounds = new Rectangle( Color_Label_R.Bounds.X, 71*DisplayExpand, 10*DisplayExpand, 20*DisplayExpand );
      this.Color_R.Bounds = new Rectangle( 69*DisplayExpand, 31*DisplayExpand, 70*DisplayExpand, 20*DisplayExpand );
      this.Color_G.Bounds = new Rectangle( Color_R.Bounds.X, 51*DisplayExpand, 70*DisplayExpand, 20*DisplayExpand );
      this.Color_B.Bounds = new Rectangle( Color_R.Bounds.X, 71*DisplayExpand, 70*DisplayExpand, 20*DisplayExpand );
      //Execute InitializePalettes method of the parent node.
      base.InitializePalettes(paletteController, panel);
    }

    //Dialog's load event
    protected override void ColorDialog_Load(object sender, EventArgs e) {
      // The base load lays out the controls and builds the grid; DummyBox gets focus only after
      // that.
      base.ColorDialog_Load(sender, e);
      // Focuses on the DummyBox.
      this.DummyBox.Focus();
    }

    // Size control of ColorDialog.
    // Rewrite the SetForm method.
    protected override void SetForm() {
      // Input size control info of ColorDialog.
      int width = Screen.PrimaryScreen.Bounds.Width;
      int height = Screen.PrimaryScreen.WorkingArea.Height;

      //When portrait.
      if( Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width ) {
        // In portrait the title (21), grid (108) and custom panel (120) are stacked, 249 units in
        // all, and centred vertically.
        int defaultMargin = (height - 249*DisplayExpand)/2;
        int xMargin = (width - 144*DisplayExpand)/2;
        int xSize = width - xMargin*2;

        //setup the size of Form to maximum.
        this.ClientSize = new Size( width, height );

        // Sets label of the palette.
        this.PaletteTitle.Bounds = new Rectangle( xMargin, defaultMargin, xSize, 21*DisplayExpand );
        // Sets panel of the palette.
        this.PalettePanel.Bounds = new Rectangle( xMargin, this.PaletteTitle.Bottom, xSize, 108*DisplayExpand );
        // Sets panel of the custom palette.
        this.CustomPalette.Bounds = new Rectangle( xMargin, this.PalettePanel.Bottom, xSize, 120*DisplayExpand );
      } else {
      // when landscape.
      int defaultMargin = (height - 129*DisplayExpand)/4;
      // In landscape the grid (144 units) and custom panel (139 units) sit side by side, and the
      // pair is centred horizontally.
      int xMargin = (width - (144+139)*DisplayExpand)/2;
      int xSize = width - xMargin*2;

      //setup the size of Form to maximum.
      this.ClientSize = new Size( width, height );

      // Sets label of the palette.
      this.PaletteTitle.Bounds = new Rectangle( xMargin, defaultMargin, xSize, 21*DisplayExpand );
      // Sets panel of the palette.
      this.PalettePanel.Bounds = new Rectangle( xMargin, this.PaletteTitle.Bottom, 144*DisplayExpand, 108*DisplayExpand );
      // Sets panel of the custom palette.
      this.CustomPalette.Bounds = new Rectangle( xMargin+144*DisplayExpand, this.PalettePanel.Top, 139*DisplayExpand, 120*DisplayExpand );
      }
    }
		#endregion

		#region event
    
    // Puts focus on palette according to the -key of intfocus event of DummyBox, and changes Flag.
    private void DummyBox_KeyDown( Object sender, KeyEventArgs e ) {
      // Any key on the grid makes Select return the grid colour again.
      selectType = ColorSelectType.PaletteControl;

      if( e.KeyCode == Keys.Up    ) pc.Up();
      if( e.KeyCode == Keys.Down  ) pc.Down();
      if( e.KeyCode == Keys.Left  ) {
				// Left from the first cell wraps focus to the Blue field, and the grid focus is
				// moved to the last cell ready for coming back.
				if (pc.FocusIndex == 0) {
					pc.FocusIndex = pc.Count - 1;
					Color_B.Focus();
					return;
				}
        pc.Prev();
			}
      if( e.KeyCode == Keys.Right ) {
				// Right from the last cell moves focus on to the colour combo box, so the keys
				// move in a single loop through both panels.
				if (pc.FocusIndex == pc.Count - 1) {
					pc.FocusIndex = 0;
					Color_Selector.Focus();
					return;
				}
        pc.Next();
			}
      if( e.KeyCode == Keys.Enter ) ActionClose( pc.GetColor() );
    }

    // Cut the focus of PaletteControl because DummyBox looses Focus.
    private void DummyBox_LostFocus( Object sender, EventArgs e ) {
      pc.LostFocus();
    }

    // Focus of the PaletteControl because DummyBox acquires Focus.
    private void DummyBox_GotFocus( Object sender, EventArgs e ) {
      pc.GotFocus();
    }

    // Puts focus on Custom palette according to the Key of intfocus event of ComboBox||Changes Flag.
    private void Color_Selector_KeyDown( Object sender, KeyEventArgs e ) {
      // Any key in the combo box makes Select return the custom sample colour.
      selectType = ColorSelectType.CustomPalette;

      switch( e.KeyCode ) {
        case Keys.Left:
          e.Handled = true;
          pc.FocusIndex = pc.Count - 1;
          this.DummyBox.Focus();
          // Index changes that go out of range throw, and the empty catch leaves the selection
          // unchanged.
          try { this.Color_Selector.SelectedIndex++; } catch { }
        break;
        case Keys.Right:
          e.Handled = true;
          this.Color_R.Focus();
          try { this.Color_Selector.SelectedIndex--; } catch { }
        break;
      }
    }

    // Puts focus on Custom palette according to the Key of intfocus event of NumericUpDown||Changes Flag.
    private void Color_R_KeyDown( Object sender, KeyEventArgs e ) {
      switch( e.KeyCode ) {
        case Keys.Right:
          e.Handled = true;
          this.Color_G.Focus();
        break;
        case Keys.Left:
          e.Handled = true;
          this.Color_Selector.Focus();
        break;
      }
    }

    // Puts focus on Custom palette according to the Key of intfocus event of NumericUpDown||Changes Flag.
    private void Color_G_KeyDown( Object sender, KeyEventArgs e ) {
      switch( e.KeyCode ) {
        case Keys.Right:
          e.Handled = true;
          this.Color_B.Focus();
        break;
        case Keys.Left:
          e.Handled = true;
          this.Color_R.Focus();
        break;
      }
    }

    // Puts focus on Palette according to the Key of intfocus event of NumericUpDown||Changes Flag.
    private void Color_B_KeyDown( Object sender, KeyEventArgs e ) {
      switch( e.KeyCode ) {
        case Keys.Right:
          e.Handled = true;
          // Right from Blue goes back to the first grid cell, which closes the focus loop.
          this.pc.FocusIndex = 0;
          this.DummyBox.Focus();
        break;
        case Keys.Left:
          e.Handled = true;
          this.Color_G.Focus();
        break;
      }
    }

    //Eventthat occurs at a change of the NumericUpDown control.
    private void Color_Change(object sender, EventArgs e) {
      //Changes Sample Area.
      Color_Sample_Update();
      // Changing any value, whether typed or set from the combo box, makes the sample colour the
      // one returned.
      selectType = ColorSelectType.CustomPalette;
    }

    //Eventthat occurs at a change of the ComboBox.
    private void Color_Selector_SelectedIndexChanged(object sender, System.EventArgs e) {
      // Index -1 means nothing is selected, so the values are left as they are.
      if( Color_Selector.SelectedIndex < 0 ) return;

      // The combo items must stay in the same order as cc.Selection, or a name will select the
      // wrong colour.
      Color sel = cc.Selection[Color_Selector.SelectedIndex];
      this.Color_R.Value = sel.R;
      this.Color_G.Value = sel.G;
      this.Color_B.Value = sel.B;
      
      //Changes Sample Area.
      Color_Sample_Update();
      selectType = ColorSelectType.CustomPalette;
    }

    //Updatetreatment of Sample Area by the Color Change.
    private void Color_Sample_Update() {
      // The casts are safe because each control is limited to 0 to 255.
      this.Color_Sample.BackColor = Color.FromArgb( (byte)Color_R.Value, (byte)Color_G.Value, (byte)Color_B.Value );
    }

    //Eventof a click of the Button control.
    private void Color_Sample_Click(object sender, System.EventArgs e) {
      // Tapping the sample closes the dialog with the colour it shows.
      ActionClose( ((Button)sender).BackColor );
    }

    //The vale is determined in the Enter menu and is passed to the preceding dialog.
    protected override void MenuAction_Click(object sender, System.EventArgs e) {
      // Whichever area was used last decides the colour returned.
      ColorSelectType type = selectType;

      switch( type ) {
        case ColorSelectType.CustomPalette:
          ActionClose( Color_Sample.BackColor );
        break;
        
        default:
          ActionClose( pc.GetColor() );
        break;
      }
    }
		#endregion
  }
}
