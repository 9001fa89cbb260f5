/*
 * Draws an image button with a two-pixel 3D bevel and centred text, and tracks the left mouse
 * button itself. Mouse-down sets both press flags, mouse moves toggle the inside flag while the
 * button is held, and mouse-up clears both flags. Each change invalidates the control, so OnPaint
 * redraws it sunken or raised from those flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
	public class BmButton : Control
	{
		private System.Drawing.Image buttonImage;
		/// <summary>
		/// True from a left mouse-down until the matching mouse-up; OnMouseMove tracks the pointer
		/// only while it is set.
		/// </summary>
		private bool pressed;
		/// <summary>
		/// True while the button is held and the pointer is inside the client rectangle; the sunken
		/// look needs both flags.
		/// </summary>
		public bool pressed2;
		public BmButton()
		{
			ForeColor = Const.BGCOLOR;
		}

		public System.Drawing.Image ButtonImage
		{
			get
			{
				return this.buttonImage;
			}
			set
			{
				this.buttonImage = value;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// The control repaints only when the pointer crosses its edge, so moves that stay
			// inside or outside cause no redraw.
			if (pressed)
			{
				Point Pt = new Point(e.X,e.Y);
				Rectangle R = new Rectangle(0,0,base.Size.Width,base.Size.Height);

				if (pressed2)
				{
					if (!R.Contains(Pt))
					{
						pressed2 = false;
						base.Invalidate();
					}
				}
				else
				{
					if (R.Contains(Pt))
					{
						pressed2 = true;
						base.Invalidate();
					}
				}
			}
			base.OnMouseMove (e);
		}
	

		protected override void OnMouseDown (MouseEventArgs e)
		{
			// Other mouse buttons skip the base call as well, so MouseDown handlers see only left
			// clicks.
			if(e.Button == MouseButtons.Left)
			{ 
				pressed = true;
				pressed2 = true;
				base.Invalidate();
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseUp (MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				pressed = false;
				pressed2 = false;
				base.Invalidate();
				base.OnMouseUp (e);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{

			// A control disabled in the middle of a press is drawn raised.
			if (!this.Enabled) 
			{
				pressed = false;
				pressed2 = false;
			}

			if (buttonImage != null)
			{
				// When the button is held with the pointer inside, the image shifts one pixel
				// right and down so it looks pushed in.
				if (pressed && pressed2)
				{
					e.Graphics.DrawImage(buttonImage,1,1);
				}
				else 
				{
					e.Graphics.DrawImage(buttonImage,0,0);
				}
			}

			if (this.Text.Length >0)
			{
				SizeF SS = e.Graphics.MeasureString(this.Text,this.Font);
				// Centres the text: a client 100 px wide with text 40 px wide gives x = (100-40)/2
				// = 30.
				e.Graphics.DrawString(this.Text,this.Font,new SolidBrush(ForeColor),(ClientSize.Width-SS.Width)/2.0f, (ClientSize.Height-SS.Height)/2.0f);
			}

			// Black on the top and left with white on the bottom and right reads as sunken; the
			// else branch swaps these for dark gray and white to give a raised edge.
			if (this.pressed && pressed2)
			{
				e.Graphics.DrawLine(new Pen(Const.WHITECOLOR),0,ClientSize.Height-1,ClientSize.Width-1,ClientSize.Height-1);
				e.Graphics.DrawLine(new Pen(Const.WHITECOLOR),1,ClientSize.Height-2,ClientSize.Width-2,ClientSize.Height-2);
				e.Graphics.DrawLine(new Pen(Const.WHITECOLOR),ClientSize.Width-1,0,ClientSize.Width-1,ClientSize.Height-1);
				e.Graphics.DrawLine(new Pen(Const.WHITECOLOR),ClientSize.Width-2,1,ClientSize.Width-2,ClientSize.Height-2);
				e.Graphics.DrawLine(new Pen(Const.BLACKCOLOR),0,0,ClientSize.Width-1,0);
				e.Graphics.DrawLine(new Pen(Const.BLACKCOLOR),1,1,ClientSize.Width-2,1);
				e.Graphics.DrawLine(new Pen(Const.BLACKCOLOR),0,0,0,ClientSize.Height-1);
				e.Graphics.DrawLine(new Pen(Const.BLACKCOLOR),1,1,1,ClientSize.Height-2);
			}
			else
			{
				e.Graphics.DrawLine(new Pen(Const.BLACKCOLOR),0,ClientSize.Height-1,ClientSize.Width-1,ClientSize.Height-1);
				e.Graphics.DrawLine(new Pen(Const.DARKGRAYCOLOR),1,ClientSize.Height-2,ClientSize.Width-2,ClientSize.Height-2);
				e.Graphics.DrawLine(new Pen(Const.BLACKCOLOR),ClientSize.Width-1,0,ClientSize.Width-1,ClientSize.Height-1);
				e.Graphics.DrawLine(new Pen(Const.DARKGRAYCOLOR),ClientSize.Width-2,1,ClientSize.Width-2,ClientSize.Height-2);
				e.Graphics.DrawLine(new Pen(Const.DARKGRAYCOLOR),0,0,ClientSize.Width-1,0);
				e.Graphics.DrawLine(new Pen(Const.WHITECOLOR),1,1,ClientSize.Width-2,1);
				e.Graphics.DrawLine(new Pen(Const.DARKGRAYCOLOR),0,0,0,ClientSize.Height-1);
				e.Graphics.DrawLine(new Pen(Const.WHITECOLOR),1,1,1,ClientSize.Height-2);
			}
			base.OnPaint(e);
		}
	}
}
