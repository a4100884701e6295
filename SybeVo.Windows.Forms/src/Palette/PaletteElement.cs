/*
 * A palette cell control that draws itself by running a list of drawer objects, picked by its
 * focus state, into an off-screen bitmap and then copying that bitmap onto the control. Setting
 * Focused, calling Draw and every paint event all lead to GotFocus or LostFocus. Both drawer
 * arrays must be assigned before the first paint or focus change, because both methods index them
 * directly. The explicit IPaletteElement members pass straight through to the inherited Control
 * geometry and parent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SybeVo.Windows.Forms.Palette
{
		/// <summary>
		/// PaletteElement에 대한 요약 설명입니다.
		/// </summary>
	internal class PaletteElement : System.Windows.Forms.Control, IPaletteElement, System.IDisposable
	{
		private System.ComponentModel.Container components = null;
		public int index = 0;
		private System.Drawing.Graphics graphic;
		private System.Drawing.Color foreColor;
		public bool focused = false;
		private IPaletteControl parentControl;
		private IPaletteElementDraw[] lostFocusDrawer;
		private IPaletteElementDraw[] gotFocusDrawer;
		public PaletteElement()
		{
			// Windows Form 디자이너 지원에 필요합니다.
			InitializeComponent();			
		}
		/// <summary>
		/// This constructor skips InitializeComponent, so components stays null and Dispose(bool)
		/// relies on its null check.
		/// </summary>
		public PaletteElement(Size size, Color foreColor)
		{
			this.Width = size.Width;
			this.Height = size.Height;
			this.ForeColor = foreColor;
			// The cells take no focus: the dialog (or its key box) keeps it and moves the cell focus.
			SetStyle(ControlStyles.Selectable, false);
		}
		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}
		public System.Drawing.Graphics Graphic
		{
			get
			{
				return graphic;
			}
			set
			{
				graphic = value;
			}
		}
		/// <summary>
		/// This property hides Control.ForeColor, so the value stays in this field and does not
		/// change the base control's colour.
		/// </summary>
		public System.Drawing.Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				foreColor = value;
			}
		}
		public IPaletteControl ParentControl
		{
			get
			{
				return parentControl;
			}
			set
			{
				parentControl = value;
			}
		}
		public IPaletteElementDraw[] LostFocusDrawer
		{
			get
			{
				return lostFocusDrawer;
			}
			set
			{
				lostFocusDrawer = value;
			}
		}
		public IPaletteElementDraw[] GotFocusDrawer
		{
			get
			{
				return gotFocusDrawer;
			}
			set
			{
				gotFocusDrawer = value;
			}
		}
		/// <summary>
		/// The setter redraws with the new state before storing it, and it redraws even when the
		/// value is unchanged.
		/// </summary>
		public bool Focused
		{
			get
			{
				return focused;
			}
			set
			{
				if (value)
				{
					GotFocus();
				}
				else
				{
					LostFocus();
				}
				focused = value;
			}
		}
		public new Graphics CreateGraphics()
		{
			return base.CreateGraphics();
		}
		public void Draw()
		{
			if (Focused)
				GotFocus();
			else
				LostFocus();
		}
		/// <summary>
		/// Drawers paint in array order into one bitmap the size of the control, so later drawers
		/// paint over earlier ones. Copying the finished image in a single DrawImage keeps
		/// half-drawn states off screen. A zero Width or Height makes the Bitmap constructor throw.
		/// </summary>
		public void GotFocus()
		{
			Bitmap b = new Bitmap(this.Width, this.Height);
			Graphics myGraphic = Graphics.FromImage(b);
			for (int i = 0;i < GotFocusDrawer.Length;++i)
			{
				GotFocusDrawer[i].Draw(this, myGraphic);
			}
			using (Graphics screen = CreateGraphics()) screen.DrawImage(b,0,0);
			b.Dispose();
			myGraphic.Dispose();
			this.Update();
		}
		/// <summary>
		/// Mirrors GotFocus but uses the lost-focus drawers.
		/// </summary>
		public void LostFocus()
		{
			Bitmap b = new Bitmap(this.Width, this.Height);
			Graphics myGraphic = Graphics.FromImage(b);
			for (int i = 0;i < LostFocusDrawer.Length;++i)
			{
				LostFocusDrawer[i].Draw(this, myGraphic);
			}
			using (Graphics screen = CreateGraphics()) screen.DrawImage(b,0,0);
			b.Dispose();
			myGraphic.Dispose();
			this.Update();
		}

		#region 컴포넌트 디자이너에서 생성한 코드 
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region IPaletteElement Members

		/// <summary>
		/// Each explicit member forwards to the same-named Control property, so the interface and
		/// the control never diverge.
		/// </summary>
		int SybeVo.Windows.Forms.Palette.IPaletteElement.Width
		{
			get
			{
				return this.Width;
			}
			set
			{
				this.Width = value;
			}
		}

		int SybeVo.Windows.Forms.Palette.IPaletteElement.Height
		{
			get
			{
				return this.Height;
			}
			set
			{
				this.Height = value;
			}
		}

		System.Drawing.Rectangle SybeVo.Windows.Forms.Palette.IPaletteElement.Bounds
		{
			get
			{
				return this.Bounds;
			}
			set
			{
				this.Bounds = value;
			}
		}

		System.Drawing.Size SybeVo.Windows.Forms.Palette.IPaletteElement.Size
		{
			get
			{
				return this.Size;
			}
			set
			{
				this.Size = value;
			}
		}

		System.Drawing.Point SybeVo.Windows.Forms.Palette.IPaletteElement.Location
		{
			get
			{
				return this.Location;
			}
			set
			{
				this.Location = value;
			}
		}

		System.Windows.Forms.Control SybeVo.Windows.Forms.Palette.IPaletteElement.Parent
		{
			get
			{
				return this.Parent;
			}
			set
			{
				this.Parent = value;
			}
		}

		/// <summary>
		/// Control.Dispose() calls Dispose(true), which releases components and then the base
		/// control.
		/// </summary>
		void System.IDisposable.Dispose()
		{
			this.Dispose();
		}

		#endregion

		protected override void OnPaint(PaintEventArgs pe)
		{
			this.Size = new System.Drawing.Size(this.Width,this.Height);
			// Each repaint rebuilds the image from the current focus state.
			this.Draw();
			base.OnPaint (pe);
		}
	}
}
