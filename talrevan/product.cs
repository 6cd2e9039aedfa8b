/*
 * Holds one product record as plain data: a numeric id, text for number, name, item, unit,
 * specification and memo, and float cost and price. Each value is exposed through a get/set
 * property with no validation.
 */
namespace talrevan
{
    public class product
    {
        /// <summary>
        /// Zero until assigned, because the class never generates ids.
        /// </summary>
        int mproduct_id = 0;
        /// <summary>
        /// The string fields start empty rather than null, so reads on a new object give empty
        /// text.
        /// </summary>
        string mproduct_no = "";
        string mproduct_name = "";
        string mproduct_item = "";
        string mproduct_unit = "";
        string mproduct_spec = "";
        /// <summary>
        /// Cost and price are stored as float, so they carry single-precision rounding; for
        /// example, 0.1 is held only approximately.
        /// </summary>
        float mproduct_cost = 0;
        float mproduct_price = 0;
        string mproduct_memo = "";

        public product()
        {
        }

        public int ProductID
        {
            get { return this.mproduct_id; }
            set { this.mproduct_id = value; }
        }

        public string ProductNO
        {
            get { return this.mproduct_no; }
            set { this.mproduct_no = value; }
        }

        public string ProdunctName
        {
            get { return this.mproduct_name; }
            set { this.mproduct_name = value; }
        }

        public string ProductItem
        {
            get { return this.mproduct_item; }
            set { this.mproduct_item = value; }
        }

        public string ProductUnit
        {
            get { return this.mproduct_unit; }
            set { this.mproduct_unit = value; }
        }

        public string ProductSpec
        {
            get { return this.mproduct_spec; }
            set { this.mproduct_spec = value; }
        }

        public float ProductCost
        {
            get { return this.mproduct_cost; }
            set { this.mproduct_cost = value; }
        }

        public float ProductPrice
        {
            get { return this.mproduct_price; }
            set { this.mproduct_price = value; }
        }

        public string Product_Memo
        {
            get { return this.mproduct_memo; }
            set { this.mproduct_memo = value; }
        }

       

    }
}
