/*
 * Provides an owner-drawn drop-down list of the colors exposed as static properties of Color, each
 * held as a ColorComboBoxItem that pairs a name with its Color. FillColorList must run before the
 * list shows anything: it switches the box to fixed owner drawing, reloads the items while
 * skipping excluded names, and selects the first one. OnDrawItem paints each entry as a framed
 * swatch, and OnSelectedIndexChanged keeps the cached current item in step with the selection.
 * WndProc paints a border and button image over the standard look, swapping the image as the
 * pointer enters or leaves.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
namespace valbeVia 

{ 
	/// <summary>
	/// 颜色提供器
	/// </summary>
	public class jsColorComboBox:ComboBox
	{
		/// <summary>
		/// True while the pointer is over the control; WndProc compares it with the latest mouse
		/// message to decide whether to repaint.
		/// </summary>
		private bool bIn=false;

		private string mExcludeColorNames="";

		/// <summary>
		/// Cached selection, set by OnSelectedIndexChanged and by the CurrentColorItem setter, and
		/// null when nothing is selected.
		/// </summary>
		private ColorComboBoxItem currentColor = null;
		private System.ComponentModel.IContainer components;
		
		public jsColorComboBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Create a ColorComboBox with an attached container
		/// </summary>
		/// <param name="container">the container to which the combobox will be attached</param>
		public jsColorComboBox(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
			
		}

		/// <summary>
		/// 排除条目名称集合
		/// </summary>
		public string ExcludeColorNames
		{
			get
			{
				return this.mExcludeColorNames;
			}
			set
			{
				this.mExcludeColorNames=value;
			}
		}

		public ColorComboBoxItem CurrentColorItem
		{
			get
			{
				return this.currentColor;
			}
			set
			{
				// A null value, or a name not found in Items, leaves the selection unchanged; the
				// match compares ColorName exactly, so the case must agree.
				if(value!=null)
				{
					for(int i=0;i<this.Items.Count;i++)
					{
						ColorComboBoxItem p=(ColorComboBoxItem)this.Items[i];
						if(p.ColorName==value.ColorName)
						{
							this.currentColor=p;
							// Setting SelectedIndex raises OnSelectedIndexChanged, which stores
							// the same item again.
							this.SelectedIndex=i;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// 填充颜色项
		/// </summary>
		public void FillColorList()
		{
			try
			{
				this.DrawMode=DrawMode.OwnerDrawFixed;
				this.DropDownStyle=ComboBoxStyle.DropDownList;
				this.ItemHeight=15;
				this.BeginUpdate();
				this.Items.Clear();
				// Every public static property of Color is taken, in the order reflection returns
				// them.
				System.Reflection.PropertyInfo[] properties = typeof(Color).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
				bool bDo;
				foreach(System.Reflection.PropertyInfo pi in properties) 
				{
					bDo=true;
					if(this.mExcludeColorNames.Trim()!="")
					{
						// This is a substring test, not a list of whole names: an exclude string
						// of "Red" also drops DarkRed, OrangeRed and any other name containing it.
						if(this.mExcludeColorNames.ToLower().IndexOf(pi.Name.ToLower())>=0)
						{
							bDo=false;
						}
					}
					if(bDo==true)
					{
						ColorComboBoxItem cbitem = new ColorComboBoxItem(pi.Name);
						this.Items.Add(cbitem);

					}
				}
				this.EndUpdate();
				// If every color is excluded, the list stays empty and no selection is made.
				if(this.Items.Count>0)
				{
					this.SelectedIndex=0;
				}
			}
			catch(Exception pe)
			{
				Console.WriteLine(pe.Message);
			}
		}


		/// <summary>
		/// 条目重绘制
		/// </summary>
		protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e) 
		{
			try
			{
				// A negative index arrives when there is no item to draw, so nothing is painted.
				if (e.Index < 0) return;
			
				Rectangle r = e.Bounds;
          
				if((e.State & DrawItemState.Selected)==DrawItemState.Selected) 
					e.Graphics.FillRectangle(SystemBrushes.Highlight,r);
				else 
					e.Graphics.FillRectangle(SystemBrushes.Window,r);
				ColorComboBoxItem cbitem = (ColorComboBoxItem)this.Items[e.Index];
				string strColorName=cbitem.ColorName;
				SolidBrush b = new SolidBrush(Color.FromName(strColorName));
				// Shrinks the swatch inside the background. A 100 by 15 item gives a 92 by 11
				// swatch offset 4 right and 2 down, so the highlight shows as a border around it.
				r.Inflate(-4, -2);
				e.Graphics.FillRectangle(b, r);
				e.Graphics.DrawRectangle(Pens.Black, r);
				b.Dispose();
			}
			catch(Exception pe)
			{
				Console.WriteLine(pe.Message);
			}
		} 

		/// <summary>
		/// 选择的项改变事件响应
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e) 
		{ 
			this.currentColor=this.SelectedIndex>=0 ? (ColorComboBoxItem)(this.Items[this.SelectedIndex]) : null;
			base.OnSelectedIndexChanged (e); 
		}

		protected override void WndProc(ref Message m)
		{
			// Base processing runs first so the custom border and image are drawn on top of the
			// standard painting.
			base.WndProc (ref m);
			try
			{
				Graphics p;
				bool bCur=false;
				switch (m.Msg) 
				{
					case 0xf:       // 绘制控件
						// Custom painting and hover tracking apply only with the Standard flat
						// style.
						if(this.FlatStyle!=FlatStyle.Standard)return;
						p=Graphics.FromHwnd(this.Handle);
						Pen pen=new Pen(Color.FromArgb(172,179,219),2);
						if(this.Enabled)
						{
							if(bIn)
							{
								// The image covers a 17 by 18 area starting 18 pixels from the
								// right edge.
								p.DrawImage(valbeVia.Properties.Resources.cmbmousein,new Rectangle(this.Width-18,1,17,18));
								p.DrawRectangle(pen,new Rectangle(0,0,this.Width,this.Height));
							}
							else
							{
								p.DrawImage(valbeVia.Properties.Resources.cmbnormal,new Rectangle(this.Width-18,1,17,18));
								p.DrawRectangle(pen,new Rectangle(0,0,this.Width,this.Height));
							}
						}
						else
						{
							p.DrawImage(valbeVia.Properties.Resources.cmbdisenabled,new Rectangle(this.Width-18,1,17,18)); 
							p.DrawRectangle(pen,new Rectangle(0,0,this.Width,this.Height));
						}
						pen.Dispose();
						p.Dispose();
						break;
					case 0x2A3://离开
						if(this.FlatStyle!=FlatStyle.Standard)return;
						bCur=false;
						// Repaints only when the hover state actually changes, not on every
						// message.
						if(bCur!=bIn)
						{
							bIn=bCur;
							this.Invalidate();
						}
						break;
					case 0x200:    // 鼠标移动
						if(this.FlatStyle!=FlatStyle.Standard)return;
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

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components is created by InitializeComponent, which both constructors call.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion 
	} 
#region suplementary classes
/// <summary>
/// Pairs a color name with its Color; each setter updates both fields so they stay matched.
/// </summary>
public class ColorComboBoxItem
{
	private string mColorName;
	private Color mCurrentColor;
	public ColorComboBoxItem(string colorname)
	{
		this.mColorName=colorname;
		this.mCurrentColor=Color.FromName(colorname);
	}

	public string ColorName
	{
		get
		{
			return this.mColorName;
		}
		set
		{
			mColorName=value;
			mCurrentColor=Color.FromName(value);
		}
	}
	public Color CurrentColor
	{
		get
		{
			return this.mCurrentColor;
		}
		set
		{
			this.mCurrentColor=value;
			this.mColorName=value.Name;
		}
	}
}
#endregion
}
