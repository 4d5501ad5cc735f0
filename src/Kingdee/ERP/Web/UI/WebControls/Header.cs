/*
 * Holds the declarative model of a grid header: a collection of Header rows, each with a
 * collection of HeaderColumn cells carrying caption, type, parameter, default function and CSS
 * style strings. The page parser builds a Header through HeaderControlBuilder and hands each
 * nested column to AddParsedSubObject, which appends it to the lazily created Columns list. Both
 * collections return null from their indexers for an out-of-range index rather than throwing.
 * HeaderColumnCollection numbers default captions with a running counter.
 */
using System;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls 
{ 
	[Serializable()]
	public class HeaderCollection : System.Collections.CollectionBase
	{
		public HeaderCollection()
		{
		}

		/// <summary>
		/// Creates an empty Header, appends it and returns it so the caller can fill in its
		/// columns.
		/// </summary>
		public Header Add()
		{
			Header Item = new Header();
			this.List.Add(Item);
			return Item;
		}

		public Header Add(Header header)
		{
			if (header == null)
			{
				return null;
			}
			this.List.Add(header);
			return header;
		}

		/// <summary>
		/// Out-of-range indices, negative or at least Count, return null instead of the
		/// ArgumentOutOfRangeException the underlying list would throw.
		/// </summary>
		public Header this[int Index]
		{ 
			get 
			{ 
				if (Index > this.List.Count - 1 || Index < 0) 
				{ 
					return null;
				} 
				return (Header) this.List[Index]; 
			} 
		}
	}


    //Header描述控件头的行信息
	[Serializable()]
	[ParseChildren, ControlBuilder(typeof(HeaderControlBuilder))]
	public class Header : IParserAccessor, System.ICloneable
	{
		public Header() 
		{ 
			__cols = null; 
			__tag = "";
		}

		HeaderColumnCollection __cols;
		string __tag;

		[System.ComponentModel.MergablePropertyAttribute(true)]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		public HeaderColumnCollection Columns
		{
			// Created on first read, so the parser and Clone can always add to it without a null
			// check.
			get
			{ 
				if (__cols == null)
				{
					__cols = new HeaderColumnCollection();
				} 
				return __cols;
			} 
		}

		public string Tag
		{
			get
			{
				return __tag;
			}
			set
			{
				__tag = value;
			}
		}

		/// <summary>
		/// The clone gets a new column list holding the same HeaderColumn objects, so editing a
		/// column through either header changes both; Tag is not carried over and stays empty.
		/// </summary>
		public object Clone()
		{ 
			Header hdr = new Header();
			for(int i=0; i < Columns.Count; i++)
			{
				hdr.Columns.Add(Columns[i]);
			}
			return hdr;
		}

		/// <summary>
		/// Called by the page parser for each child element; only HeaderColumn objects are kept,
		/// while literal text and other objects are dropped.
		/// </summary>
		public void AddParsedSubObject(Object obj)
		{
			if (obj is HeaderColumn)
			{
				Columns.Add((HeaderColumn)obj);
			}
		}
	}

	[Serializable()]
	public class HeaderColumnCollection : System.Collections.CollectionBase
	{ 
		/// <summary>
		/// Counts every add through any overload and is never lowered here, so default captions
		/// keep counting upward; e.g. Add(), Add(), Add("Name"), Add() gives Column0, Column1,
		/// Name, Column3.
		/// </summary>
		private int __recordCount;

		public HeaderColumnCollection() 
		{ 

		} 
		public HeaderColumn Add()
		{ 
			HeaderColumn Item = new HeaderColumn(); 
			string caption = "Column" + __recordCount.ToString();
			Item.Caption = caption;
			this.List.Add(Item); 
			__recordCount++;
			return Item;
		} 

		public HeaderColumn Add(HeaderColumn column)
		{ 
			if (column == null) 
			{ 
				return null; 
			} 
			string caption = "Column" + __recordCount.ToString();
			// Only an exactly empty caption is replaced; a null caption stays null.
			if (column.Caption == "")
			{
				column.Caption = caption;
			}
			this.List.Add(column); 
			__recordCount++;
			return column;
		} 

		public HeaderColumn Add(string caption)
		{
			HeaderColumn Item = new HeaderColumn();
			Item.Caption = caption;
			this.List.Add(Item);
			__recordCount++;
			return Item;
		}

		public HeaderColumn this[int Index]
		{ 
			get 
			{ 
				if (Index > this.List.Count - 1 || Index < 0) 
				{ 
					return null;
				} 
				return (HeaderColumn) this.List[Index]; 
			} 
		} 
	} 

	[Serializable()]
	[System.ComponentModel.DefaultProperty("Caption")]
	public class HeaderColumn
	{
		private ColumnType __type;
		private string __caption = "";
		private string __param = "";
		private string __defaultFunc = "";
		private string __headStyle = "";
		private string __cellStyle = "";
		private string __id = "";

		public HeaderColumn()
		{
			__caption = "";
			__type = ColumnType.Fixed;
			__param = "";
			__defaultFunc = "";
			// Header cells are centred and body cells left-aligned by default; only the
			// six-argument constructor takes other styles.
			__headStyle = "width:100;text-align:center;padding-left:6px";
			__cellStyle = "width:100;text-align:left;padding-left:6px";
			__id = "";
		}

		public HeaderColumn(string caption, ColumnType type)
		{
			__caption = caption;
			__type = type;
			__param = "";
			__defaultFunc = "";
			__headStyle = "width:100;text-align:center;padding-left:6px";
			__cellStyle = "width:100;text-align:left;padding-left:6px";
			__id = "";
		}

		public HeaderColumn(string caption, ColumnType type, string param)
		{
			__caption = caption;
			__type = type;
			__param = param;
			__defaultFunc = "";
			__headStyle = "width:100;text-align:center;padding-left:6px";
			__cellStyle = "width:100;text-align:left;padding-left:6px";
			__id = "";
		}

		public HeaderColumn(string caption, ColumnType type, string param, string defalutFunc)
		{
			__caption = caption;
			__type = type;
			__param = param;
			__defaultFunc = defalutFunc;
			__headStyle = "width:100;text-align:center;padding-left:6px";
			__cellStyle = "width:100;text-align:left;padding-left:6px";
			__id = "";
		}

		public HeaderColumn(string caption, ColumnType type, string param, string defalutFunc, string headStyle, string cellStyle)
		{
			__caption = caption;
			__type = type;
			__param = param;
			__defaultFunc = defalutFunc;
			__headStyle = headStyle;
			__cellStyle = cellStyle;
			__id = "";
		}

        /// <summary>
        /// Exposed as CID over the private __id; every constructor starts it empty.
        /// </summary>
        public string CID
        {
            get
            {
                return __id;
            }
            set
            {
                __id = value;
            }
        }

        public string Caption
        {
            get
            {
                return __caption;
            }

            set
            {
                __caption = value;
            }
        }
        
		public ColumnType Type
        {
            get
            {
                return __type;
            }

            set
            {
                __type = value;
            }
        }

        public string Param
        {
            get
            {
                return __param;
            }

            set
            {
                __param = value;
            }
        }

        public string DefaultFunc
        {
            get
            {
                return __defaultFunc;
            }

            set
            {
                __defaultFunc = value;
            }
        }

        public string HeadStyle
        {
            get
            {
                return __headStyle;
            }

            set
            {
                __headStyle = value;
            }
        }

        public string CellStyle
        {
            get
            {
                return __cellStyle;
            }

            set
            {
                __cellStyle = value;
            }
        }
	}
}
