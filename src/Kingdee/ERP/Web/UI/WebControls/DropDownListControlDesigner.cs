/*
 * Design-time support for KDDropDownList. Initialize stores the component, and the Data*
 * properties other than DataSource pass straight through to it, so Initialize must run before any
 * of them is used. DataSource is not stored on the control; it is kept only as a data-binding
 * expression on the designer. PreFilterProperties swaps the property descriptors so the property
 * grid edits these designer properties and offers pick lists of data sources, members and fields.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    #region DropDownListControlDesigner
    public class DropDownListControlDesigner : ControlDesigner, IDataSourceProvider
	{
        /// <summary>
        /// Set only in Initialize and null until then.
        /// </summary>
        private KDDropDownList __list;

		#region IDataSourceProvider Members

		/// <summary>
		/// Returns the expression of the "DataSource" binding, or an empty string when there is no
		/// binding.
		/// </summary>
		public string DataSource 
		{
			get 
			{
				DataBinding aBinding = base.DataBindings["DataSource"];

				if(aBinding != null) 
				{
					return aBinding.Expression;
				}

				return string.Empty;
			}
			set 
			{
				// A null or empty expression removes the binding entirely.
				if(value == null || value.Length == 0) 
				{
					base.DataBindings.Remove("DataSource");
				} 
				else 
				{
					DataBinding aBinding = base.DataBindings["DataSource"];
				
					if(aBinding == null) 
					{
						// A new binding is typed as IEnumerable, so the designer treats the source
						// as a list.
						aBinding = new DataBinding("DataSource", typeof (IEnumerable), value);
					} 
					else 
					{
						aBinding.Expression = value;
					}

					base.DataBindings.Add(aBinding);
				}

				// Runs after both removal and update, so the designer is told about either change.
				base.OnBindingsCollectionChanged("DataSource");
			}
		}

		public string DataMember 
		{
			get 
			{
				return (__list.DataMember);
			}
			set 
			{
				__list.DataMember = value;
			}
		}


		public string DataTextField 
		{
			get 
			{
				return __list.DataTextField;
			}
			set 
			{
				__list.DataTextField = value;
			}
		}

		public string DataValueField 
		{
			get 
			{
				return __list.DataValueField;
			}
			set 
			{
				__list.DataValueField = value;
			}
		}

		public string DataKeyField 
		{
			get 
			{
				return  __list.DataKeyField;
			}

			set 
			{
				__list.DataKeyField = value;
			}
		}

		public string DataTagField
		{
			get 
			{
				return __list.DataTagField;
			}

			set 
			{
				__list.DataTagField = value;
			}
		}

		#endregion
		public override void Initialize(IComponent component) 
		{
			base.Initialize(component);

			// The cast throws InvalidCastException if this designer is attached to anything other
			// than a KDDropDownList.
			__list = (KDDropDownList)component;
		}
		/// <summary>
		/// Resolves the bound expression against design-time data and narrows it to DataMember,
		/// giving the list of rows; returns null when there is no DataSource binding.
		/// </summary>
		public IEnumerable GetResolvedSelectedDataSource() 
		{
			IEnumerable ds = null;

			DataBinding dsBinding = base.DataBindings["DataSource"];
			if(dsBinding != null) 
			{
				ds = DesignTimeData.GetSelectedDataSource(__list, dsBinding.Expression, __list.DataMember);
			}
		
			return ds;
		}

		/// <summary>
		/// Same lookup without DataMember, so it returns the whole selected source object rather
		/// than one member list; null when there is no binding.
		/// </summary>
		public object GetSelectedDataSource() 
		{
			object ds = null;

			DataBinding dsBinding = base.DataBindings["DataSource"];
			if(dsBinding != null) 
			{
				ds = DesignTimeData.GetSelectedDataSource(__list, dsBinding.Expression);
			}
		
			return ds;
		}
		protected override void PreFilterProperties(IDictionary properties)
		{
			// Always call the base class method so that the base
			// class has a chance to filter its own properties
			base.PreFilterProperties(properties);

			// Get a reference to the DataSource property and add
			// a DataSourceConverter type converter to its attributes
			PropertyDescriptor p = (PropertyDescriptor)properties["DataSource"];
			// Copies the existing attributes and appends one converter attribute, so the new
			// descriptor keeps all the others.
			System.ComponentModel.AttributeCollection attributes = p.Attributes;
			Attribute[] NewAttributes = new Attribute[attributes.Count + 1];

			attributes.CopyTo(NewAttributes, 0);
			NewAttributes[attributes.Count] = new TypeConverterAttribute(typeof(DataSourceConverter));
    		
			// Descriptors are created on the designer type, so the property grid reads and writes
			// DataSource through the designer property above, which stores it as a binding.
			p = TypeDescriptor.CreateProperty(this.GetType(), "DataSource", typeof(string), NewAttributes);
			properties["DataSource"] = p;

			// For the DataMember property, replace TypeConverter(String) with TypeConverter(DataMemberConverter)
			p = (PropertyDescriptor)properties["DataMember"];
			Attribute[] attrs = new Attribute[1];
			attrs[0] = new TypeConverterAttribute(typeof(DataMemberConverter));
			// This overload copies the existing descriptor and merges in the given attribute,
			// replacing its TypeConverter.
			p = TypeDescriptor.CreateProperty(this.GetType(), p, attrs);
			properties["DataMember"] = p;

			// For the DataTextField property, replace TypeConverter(StringConverter) with
			// TypeConverter(DataFieldConverter)
			attrs[0] = new TypeConverterAttribute(typeof(DataFieldConverter));
			// attrs now holds the field converter and is reused for all four field properties
			// below.
			p = (PropertyDescriptor)properties["DataTextField"];
			p = TypeDescriptor.CreateProperty(this.GetType(), p, attrs);
			properties["DataTextField"] = p;



			p = (PropertyDescriptor)properties["DataValueField"];
			p = TypeDescriptor.CreateProperty(this.GetType(), p, attrs);
			properties["DataValueField"] = p;

			p = (PropertyDescriptor)properties["DataKeyField"];
			p = TypeDescriptor.CreateProperty(this.GetType(), p, attrs);
			properties["DataKeyField"] = p;

			p = (PropertyDescriptor)properties["DataTagField"];
			p = TypeDescriptor.CreateProperty(this.GetType(), p, attrs);
			properties["DataTagField"] = p;



        }
    }
    #endregion
}
