using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace valbeVia
{
	/// <summary>
	/// A combo box that draws each item with an image from its ImageList.
	/// </summary>
	public class jsImageComboBox : System.Windows.Forms.ComboBox
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ImageList imageList;

		private bool bIn=false;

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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		public jsImageComboBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Owner drawing is what routes item painting through OnDrawItem.
			this.DrawMode=DrawMode.OwnerDrawFixed;
		}

		/// <summary>
		/// Create a ImageComboBox with an attached container
		/// </summary>
		/// <param name="container">the container to which the combobox will be attached</param>
		public jsImageComboBox(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();

			this.DrawMode=DrawMode.OwnerDrawFixed;
		}

		/// <summary>
		/// Gets or sets the <see cref="ImageList"/> associated with the ImageComboBox.
		/// </summary>
		/// <value>
		///   <para>
		/// The default value is a null reference (Nothing in Visual Basic).
		///   </para>
		/// </value>
		public System.Windows.Forms.ImageList ImageList
		{
			get
			{
				return imageList;
			}
			set
			{
				imageList=value;
			}
		}


		/// <summary>
		/// Occurs each time an owner drawn ImageComboBox or the items in an owner
		/// drawn ImageComboBox needs to be drawn.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs ea)
		{
			ea.DrawBackground();
			ea.DrawFocusRectangle();
			jsImageComboBoxItem item;
			Size imageSize = imageList != null ? imageList.ImageSize : Size.Empty;
			Rectangle bounds = ea.Bounds;
			SolidBrush foreBrush = new SolidBrush(ea.ForeColor);
			try
			{
				// Items[-1] throws here, so an index of -1 also lands in the catch, which then
				// draws the control's Text.
				item=(jsImageComboBoxItem)this.Items[ea.Index];
				if(item.ImageIndex!=-1 && imageList!=null)
				{
					imageList.Draw(ea.Graphics,bounds.Left,bounds.Top,item.ImageIndex);
					// Text starts after the image width so it does not overlap the icon; without
					// an image it starts at the left edge.
					ea.Graphics.DrawString(item.Text,ea.Font,foreBrush,bounds.Left+imageSize.Width,bounds.Top);
				}
				else
				{
					ea.Graphics.DrawString(item.Text,ea.Font,foreBrush,bounds.Left,bounds.Top);
				}
			}
			catch
			{
				//这里主要因为设计器设计的时候去掉ComboBoxItem类型
				//每个条目只是一些字符串,在重绘它时将引发异常,为了能在设计时
				//实行可视化修改combobox中的条目.
				if(ea.Index!=-1)
				{
					ea.Graphics.DrawString(this.Items[ea.Index].ToString(),ea.Font,foreBrush,bounds.Left,bounds.Top);
				}
				else
				{
					ea.Graphics.DrawString(this.Text,ea.Font,foreBrush,bounds.Left,bounds.Top);
				}
			}

			foreBrush.Dispose();
			base.OnDrawItem (ea);
		}

		protected override void WndProc(ref Message m)
		{
			// Base painting runs first so the custom button image and border are drawn over it.
			base.WndProc (ref m);
			try
			{
				if(this.FlatStyle!=FlatStyle.Standard)return;
				Graphics p;
				bool bCur=false;
				switch (m.Msg) 
				{
					case 0xf:       // 绘制控件
						p=Graphics.FromHwnd(this.Handle);
						Pen pen=new Pen(Color.FromArgb(172,179,219),2);
						if(this.Enabled)
						{
							// bIn chooses which image is drawn; the cases below repaint when it
							// changes.
							if(bIn)
							{
								// The button image sits 18 pixels in from the right edge, e.g. x
								// 102 to 118 on a 120-wide control.
								p.DrawImage(valbeVia.Properties.Resources.cmbmousein,new Rectangle(this.Width-18,1,17,19));
								// The 2-pixel pen is centred on the outer edges, so only its inner
								// half falls on the control.
								p.DrawRectangle(pen,new Rectangle(0,0,this.Width,this.Height));
							}
							else
							{
								p.DrawImage(valbeVia.Properties.Resources.cmbnormal,new Rectangle(this.Width-18,1,17,19));
								p.DrawRectangle(pen,new Rectangle(0,0,this.Width,this.Height));
							}
						}
						else
						{
							p.DrawImage(valbeVia.Properties.Resources.cmbdisenabled,new Rectangle(this.Width-18,1,17,19)); 
							p.DrawRectangle(pen,new Rectangle(0,0,this.Width,this.Height));
						}
						pen.Dispose();
						p.Dispose();
						break;
					case 0x2A3://离开
						bCur=false;
						if(bCur!=bIn)
						{
							bIn=bCur;
							this.Invalidate();
						}
						break;
					case 0x200:    // 鼠标移动
						bCur=true;
						if(bCur!=bIn)
						{
							bIn=bCur;
							this.Invalidate();
						}
						break;
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}
	}
}
