/*
 * Holds one incoming-call record as a plain data object, where each public property reads and
 * writes one private backing field with no checks. callinfactory copies these properties to and
 * from the callin table columns of the same names.
 */
namespace jscallin
{
	/// <summary>
	/// 来电类
	/// </summary>
	public class callin
	{
		/// <summary>
		/// Stays 0 unless set. Insert does not send it, and an update with byrecordno false matches
		/// rows on it.
		/// </summary>
		private long mcallin_id;
		private string mcallin_datetime="";
		private string mcallin_phone="";
		/// <summary>
		/// Starts at -1, so a record whose channel is never assigned writes -1 to callin_ch. The
		/// same holds for mcallin_card.
		/// </summary>
		private int mcallin_ch=-1;
		private int mcallin_card=-1;
		/// <summary>
		/// Unlike the other string fields, this one starts as null rather than empty.
		/// </summary>
		private string mcallin_localnumber;
		private long mcallin_linkmanid;
		private string mcallin_linkmanname="";
		private long mcallin_companyid;
		private string mcallin_companyname="";
		/// <summary>
		/// Besides being stored, this value is the match key when UpdateCallInRecord is called with
		/// byrecordno true.
		/// </summary>
		private string mcallin_recordno="";
		private string mcallin_stationno="";
		private string mcallin_memo="";
		private string mcallin_placename="";
		/// <summary>
		/// Leaves every field at its initializer: the ids are 0, ch and card are -1, localnumber is
		/// null and the other strings are empty.
		/// </summary>
		public callin()
		{
			
		}
		//public
		/// <summary>
		///  id
		/// </summary>
		public long callin_id
		{
			get{return mcallin_id;}
			set{mcallin_id=value;}
		}
		/// <summary>
		/// 来电日期时间
		/// </summary>
		public string callin_datetime
		{
			get{return mcallin_datetime;}
			set{mcallin_datetime=value;}
		}
		/// <summary>
		/// 来电电话号码
		/// </summary>
		public string callin_phone
		{
			get{return mcallin_phone;}
			set{mcallin_phone=value;}
		}
		/// <summary>
		/// 来电通道
		/// </summary>
		public int callin_ch
		{
			get{return mcallin_ch;}
			set{mcallin_ch=value;}
		}
		/// <summary>
		/// 来电卡类型
		/// </summary>
		public int callin_card
		{
			get{return mcallin_card;}
			set{mcallin_card=value;}
		}
		/// <summary>
		///  接听分机号码
		/// </summary>
		public string callin_localnumber
		{
			get{return mcallin_localnumber;}
			set{mcallin_localnumber=value;}
		}
		/// <summary>
		/// 联系人ID
		/// </summary>
		public long callin_linkmanid
		{
			get{return mcallin_linkmanid;}
			set{mcallin_linkmanid=value;}
		}
		/// <summary>
		/// 联系人名称
		/// </summary>
		public string callin_linkmanname
		{
			get{return mcallin_linkmanname;}
			set{mcallin_linkmanname=value;}
		}
		/// <summary>
		/// 客户ID
		/// </summary>
		public long callin_companyid
		{
			get{return mcallin_companyid;}
			set{mcallin_companyid=value;}
		}
		/// <summary>
		/// 客户姓名
		/// </summary>
		public string callin_companyname
		{
			get{return mcallin_companyname;}
			set{mcallin_companyname=value;}
		}
		/// <summary>
		///  录音文件名
		/// </summary>
		public string callin_recordno
		{
			get{return mcallin_recordno;}
			set{mcallin_recordno=value;}
		}
		/// <summary>
		///  备注信息
		/// </summary>
		public string callin_memo
		{
			get{return mcallin_memo;}
			set{mcallin_memo=value;}
		}
		/// <summary>
		/// 呼入座席号码
		/// </summary>
		public string callin_stationno
		{
			get{return mcallin_stationno;}
			set{mcallin_stationno=value;}
		}
		/// <summary>
		/// 归属地
		/// </summary>
		public string callin_placename
		{
			get{return mcallin_placename;}
			set{mcallin_placename=value;}
		}
	}
}
