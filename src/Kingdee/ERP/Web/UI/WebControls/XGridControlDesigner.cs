/*
 * Design-time designer for a KDXGrid. DataSource is held as a data-binding expression in the
 * designer's DataBindings, while the three data-member properties are forwarded to the grid
 * captured in Initialize. PreFilterProperties swaps the grid's own property descriptors for ones
 * on this designer, fitted with converters that list the page's data sources and members, so the
 * property grid reads and writes through these wrappers. The single designer verb opens a
 * collection editor on the grid's Headers.
 */
using System; 
using System.Collections; 
using System.ComponentModel; 
using System.ComponentModel.Design; 
using System.Drawing.Design; 
using System.Web; 
using System.Web.UI; 
using System.Web.UI.Design; 
using System.Windows.Forms; 
using System.Windows.Forms.Design;
using System.Windows;

namespace Kingdee.ERP.Web.UI.WebControls
{ 
	public class XGridControlDesigner: System.Web.UI.Design.ControlDesigner, IDataSourceProvider
	{ 
		KDXGrid __grid = null; 

		public string DataSource 
		{ 
			get 
			{ 
				// The grid never stores the source itself; the property value is the binding's
				// expression text, or empty when none is set.
				DataBinding binding = DataBindings["DataSource"];
				if(null != binding)
				{ 
					return binding.Expression; 
				} 
				else
				{ 
					return String.Empty; 
				} 
			} 
			set 
			{
				// Clearing the text removes the binding. Otherwise the existing binding is
				// updated, or a new one of type IEnumerable is created, and either way it is added
				// back to the collection.
				if ((value == null) || (value.Length == 0))
				{
					DataBindings.Remove("DataSource"); 
				} 
				else 
				{ 
					DataBinding binding = DataBindings["DataSource"]; 

					if(null == binding)
					{ 
						binding = new DataBinding("DataSource", typeof(IEnumerable), value);
					} 
					else 
					{ 
						binding.Expression = value; 
					} 
					DataBindings.Add(binding); 
				} 
				OnBindingsCollectionChanged("DataSource"); 
			} 
		} 

		public string TextDataMember 
		{ 
			get 
			{ 
				// __grid is null until Initialize runs, so these forwards only work after the
				// designer is attached.
				return __grid.TextDataMember; 
			}
			set
			{
				__grid.TextDataMember = value;
			}
		}
		
		public string ValueDataMember
		{
			get 
			{ 
				return __grid.ValueDataMember; 
			}
			set
			{
				__grid.ValueDataMember = value;
			}
		}
		
		public string TagDataMember
		{
			get 
			{ 
				return __grid.TagDataMember;
			}
			set
			{
				__grid.TagDataMember = value; 
			}
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			__grid = (KDXGrid)component;
		}


		public IEnumerable GetResolvedSelectedDataSource()
		{ 
			IEnumerable selectedDataSource = null; 
			DataBinding binding = DataBindings["DataSource"]; 

			if(null != binding)
			{ 
				// TextDataMember narrows the design-time data to that member; without a binding
				// the result is null.
				selectedDataSource = DesignTimeData.GetSelectedDataSource(__grid, binding.Expression, __grid.TextDataMember); 
			} 				
			return selectedDataSource; 
		} 

		public object GetSelectedDataSource()
		{ 
			object selectedDataSource = null; 
			DataBinding binding = DataBindings["DataSource"]; 

			if(null != binding)
			{ 
				selectedDataSource = DesignTimeData.GetSelectedDataSource(__grid, binding.Expression); 
			} 

			return selectedDataSource; 
		} 

		protected override void PreFilterProperties(IDictionary properties)
		{ 
			base.PreFilterProperties(properties);
			// Assumes the component exposes DataSource, TextDataMember, ValueDataMember and
			// TagDataMember; a missing one makes the cast yield null and the next line throw.
			PropertyDescriptor dataSourceProperty = (PropertyDescriptor) properties["DataSource"];
			System.ComponentModel.AttributeCollection attribs = dataSourceProperty.Attributes;

			// Keeps the original attributes and appends DataSourceConverter in one extra slot. The
			// new descriptor is typed as string on the designer, so it shows the expression rather
			// than the object.
			Attribute[] tmp = new Attribute[attribs.Count + 1]; 
			attribs.CopyTo(tmp, 0);
			tmp[attribs.Count] = new TypeConverterAttribute(typeof(DataSourceConverter));
			dataSourceProperty = TypeDescriptor.CreateProperty(GetType(),"DataSource", typeof(String), tmp); 

			properties["DataSource"] = dataSourceProperty;

			dataSourceProperty = (PropertyDescriptor) properties["TextDataMember"];
			// Re-created on the designer type with DataMemberConverter, so the grid's member
			// properties are edited through the forwarding properties above.
			dataSourceProperty = TypeDescriptor.CreateProperty(GetType(), dataSourceProperty, 
				new Attribute[]{
								   new TypeConverterAttribute(typeof(DataMemberConverter))
							   }); 
			properties["TextDataMember"] = dataSourceProperty;

			dataSourceProperty = (PropertyDescriptor) properties["ValueDataMember"];
			dataSourceProperty = TypeDescriptor.CreateProperty(GetType(), dataSourceProperty, 
				new Attribute[]{
								   new TypeConverterAttribute(typeof(DataMemberConverter))
							   });
			properties["ValueDataMember"] = dataSourceProperty;

			dataSourceProperty = (PropertyDescriptor) properties["TagDataMember"];
			dataSourceProperty = TypeDescriptor.CreateProperty(GetType(), dataSourceProperty, 
				new Attribute[]{
								   new TypeConverterAttribute(typeof(DataMemberConverter))
							   });
			properties["TagDataMember"] = dataSourceProperty;                 
		}

		private DesignerVerbCollection __verbs = null;

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // Built once and cached, so the same verb collection is returned on each request.
                if (null == __verbs)
                {
                    DesignerVerb[] cmdDesignerVerbs = new DesignerVerb[] {
						new DesignerVerb("&Edit Headers", new EventHandler(OnEditHeaders))
					};

                    __verbs = new DesignerVerbCollection(cmdDesignerVerbs);
                }

                return __verbs;
            }
        }

		//获得内部粘性属性Headers
		private void OnEditHeaders(object sender, EventArgs e)
		{
            // The component's site serves as the service provider for the collection editor and
            // for the property-value UI lookup.
            System.IServiceProvider servProvider = Component.Site;

			IWindowsFormsEditorService wfes = (IWindowsFormsEditorService)this.GetService(typeof(IWindowsFormsEditorService));
			MessageBox.Show((wfes==null).ToString());

            //Create an editor for the specified type; HeaderCollection is a list, not an array
            CollectionEditor editor = new CollectionEditor(typeof(HeaderCollection));

            //Open the collection editor for this parent instance and keep what it returns
            __grid.Headers = (HeaderCollection)editor.EditValue(servProvider, __grid.Headers);

            ITypeDescriptorContext context = (ITypeDescriptorContext)this.GetService(typeof(ITypeDescriptorContext));
			MessageBox.Show((context == null).ToString());
			// Each missing service or descriptor from here on ends the handler quietly, after the
			// headers have already been written back to the grid.
			if ( context == null)
            { 
                return;
            }
            
            //Retrieve the right IPropertyValueUIService
            IPropertyValueUIService PropertyValueUIService = (IPropertyValueUIService)servProvider.GetService(typeof(IPropertyValueUIService));
            if (PropertyValueUIService == null)
            {
                return;
            }

            //Retrieve the PropertyDescriptor for "Headers". 
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(Component);
            if (properties == null)
            { 
                return;
            }
            
			// Case-sensitive lookup of the grid's Headers property.
			PropertyDescriptor itemsProp = properties.Find("Headers", false);
			if (itemsProp == null)
            {
                return;
            }
            
            //Retrieve the PropertyValueUIItem for "Headers".
            PropertyValueUIItem[] properyValueUIItems = PropertyValueUIService.GetPropertyUIValueItems(context, itemsProp);
            if (properyValueUIItems == null)
            {
                return;
            }
            
            //Tell the UIItems to do their thing.
            if (properyValueUIItems.Length > 0)
            {
                // Only the first UI item is invoked, with the Headers descriptor and the item
                // itself.
                properyValueUIItems[0].InvokeHandler(context, itemsProp, properyValueUIItems[0]);
            }
		}
	} 
}
