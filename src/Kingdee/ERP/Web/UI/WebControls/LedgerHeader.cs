/*
 * Defines a header row object that holds a lazily created column collection and a tag, and a
 * collection of such headers. Markup parsing fills a header's Columns through AddParsedSubObject.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.ComponentModel;
namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// 表头对象
	/// </summary>
	[Serializable,
	ControlBuilder(typeof(LedgerControlBuilder)),
	ParseChildren(true, "Columns")]
	public class LedgerHeader : IParserAccessor,ICloneable
	{
		private HeaderItemCollection __cols;
		private string __tag ;
		public LedgerHeader()
		{
			this.__cols		=	null;
			this.__tag      =   "";
		}
		[PersistenceMode(PersistenceMode.InnerDefaultProperty),
		MergableProperty(true)] 
		public HeaderItemCollection Columns
		{
			get
			{
				if(this.__cols == null)
				   this.__cols = new HeaderItemCollection();

				return this.__cols ;
			}
		}
		public string Tag
		{
			get
			{
				return this.__tag;
			}
			set
			{
				this.__tag = value;
			}
		}
		#region ICloneable 成员

		/// <summary>
		/// The new header receives, in order, each item returned by this header's Columns. Its Tag
		/// stays at the constructor's empty string.
		/// </summary>
		public object Clone()
		{
            LedgerHeader header = new LedgerHeader();
			for (int i=0;i<this.Columns.Count;i++)
				header.Columns.Add(this.Columns[i]);
			return header;
		}
		#endregion
		#region IParserAccessor 成员
		/// <summary>
		/// Any parsed object that is not a HeaderItem is ignored.
		/// </summary>
		public void AddParsedSubObject(object obj)
		{
			if(obj is HeaderItem)
			{
				this.Columns.Add((HeaderItem)obj);
			}
		}

		#endregion
	}
	/// <summary>
	/// 表头集合
	/// </summary>
	[Serializable] 
	public class LedgerHeaderCollection  : CollectionBase
	{
		int __rowCount;
		public LedgerHeaderCollection()
		{
		}

		/// <summary>
		/// 添加一个表头
		/// </summary>
		/// <returns></returns>
		public LedgerHeader Add()
		{
			LedgerHeader header = new LedgerHeader();
			base.List.Add(header);
			this.__rowCount++;
			return header;
		}
		/// <summary>
		/// 添加一个表头
		/// </summary>
		/// <param name="header"></param>
		/// <returns></returns>
		public LedgerHeader Add(LedgerHeader header)
		{
			// A null header is not added, and the call returns null.
			if(header == null)
			    return null ;
			
			base.List.Add(header);
			this.__rowCount++;
			return header;
		}
		/// <summary>
		/// 表头索引
		/// </summary>
		public LedgerHeader this[int Index]
		{
			get
			{
				// An index outside 0 to Count-1 returns null instead of throwing.
				if(Index > this.List.Count-1 || Index <0)
					return null;
				else
				    return (LedgerHeader)base.List[Index];
			}
		}

		/// <summary>
		/// 移除所有表头
		/// </summary>
		public void RemoveAll()
		{
			base.List.Clear();
		}
	}
}
