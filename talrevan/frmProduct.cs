/*
 * Shows the product table of the database held in PublicClass's current query parameters, in a
 * read-only, full-row-select grid that is filled on Load. GetProducts reads every row in
 * product_id order into product objects, and null text or number columns become "" or 0. On any
 * failure it logs the message and the SQL through brarilia and returns whatever it had collected
 * so far. The grid then shows an empty or partial list instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace talrevan
{
    /// <summary>
    /// 产品管理：列出当前数据库(PublicClass.CurrentQueryRecordPara)的产品
    /// </summary>
    public class frmProduct : Form
    {
        private DataGridView dgvProduct;

        public frmProduct()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.dgvProduct = new DataGridView();
            this.dgvProduct.Dock = DockStyle.Fill;
            this.dgvProduct.ReadOnly = true;
            this.dgvProduct.AllowUserToAddRows = false;
            this.dgvProduct.AllowUserToDeleteRows = false;
            this.dgvProduct.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.dgvProduct);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Product Manager";
            this.Load += new EventHandler(this.frmProduct_Load);
        }

        private void frmProduct_Load(object sender, EventArgs e)
        {
            this.dgvProduct.DataSource = GetProducts();
        }

        /// <summary>
        /// 读取产品表，出错时返回空列表
        /// </summary>
        private List<product> GetProducts()
        {
            List<product> products = new List<product>();
            string strSQL = "select * from product order by product_id";
            try
            {
                jslibrary.QueryRecordPara qrp = PublicClass.GetInstance().CurrentQueryRecordPara;
                DataTable dt = jsdataoperate.MainClass.GetDataTable(qrp.ConnectionString, qrp.DBType, strSQL, "product");
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        product p = new product();
                        p.ProductID = jslibrary.MainClass.NullToInt(dr["product_id"]);
                        p.ProductNO = jslibrary.MainClass.NullToStr(dr["product_no"]);
                        p.ProdunctName = jslibrary.MainClass.NullToStr(dr["product_name"]);
                        p.ProductItem = jslibrary.MainClass.NullToStr(dr["product_item"]);
                        p.ProductUnit = jslibrary.MainClass.NullToStr(dr["product_unit"]);
                        p.ProductSpec = jslibrary.MainClass.NullToStr(dr["product_spec"]);
                        // DBNull becomes 0 before Convert.ToSingle. A value that is not numeric
                        // throws, which ends the loop early and leaves the rows read so far.
                        p.ProductCost = Convert.ToSingle(dr["product_cost"] == DBNull.Value ? 0 : dr["product_cost"]);
                        p.ProductPrice = Convert.ToSingle(dr["product_price"] == DBNull.Value ? 0 : dr["product_price"]);
                        p.Product_Memo = jslibrary.MainClass.NullToStr(dr["product_memo"]);
                        products.Add(p);
                    }
                    dt.Dispose();
                }
            }
            catch (Exception err)
            {
                brarilia.MainClass.RecordErrlog(err.Message, "talrevan", "frmProduct.GetProducts", strSQL);
            }
            return products;
        }
    }
}
