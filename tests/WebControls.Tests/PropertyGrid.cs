// What a designer's property grid hands a UITypeEditor: the context of the edited property and an
// editor service whose ShowDialog shows the form and lets the test work it like a user.
using System;
using System.ComponentModel;
using System.Linq;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xunit;

namespace WebControls.Tests
{
    public class PropertyGrid : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        private readonly object _instance;
        private readonly PropertyDescriptor _property;
        private readonly Action<Form> _user;

        private PropertyGrid(object instance, string property, Action<Form> user)
        {
            _instance = instance;
            _property = TypeDescriptor.GetProperties(instance)[property];
            _user = user;
        }

        /// <summary>The context a property grid gives a converter of the property.</summary>
        public static ITypeDescriptorContext Context(object instance, string property)
        {
            return new PropertyGrid(instance, property, null);
        }

        /// <summary>Opens the property's editor on its current value; <paramref name="user"/> works the dialog.</summary>
        public static object Edit(object instance, string property, Action<Form> user)
        {
            PropertyGrid grid = new PropertyGrid(instance, property, user);
            UITypeEditor editor = (UITypeEditor)grid._property.GetEditor(typeof(UITypeEditor));
            Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(grid));
            return editor.EditValue(grid, grid, grid._property.GetValue(instance));
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>Presses the button of that name, or else of that text.</summary>
        public static void Click(Form form, string button)
        {
            Control[] named = form.Controls.Find(button, true);
            (named.Length > 0 ? (Button)named[0] : Descendants(form).OfType<Button>().First(b => b.Text.Replace("&", "") == button)).PerformClick();
        }

        public static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandchild in Descendants(child)) yield return grandchild;
            }
        }

        /// <summary>
        /// Answers the next dialog the editor opens (a file dialog or a message box): types
        /// <paramref name="fileName"/> into a file dialog's name box, then presses <paramref name="button"/>.
        /// </summary>
        public static void Answer(string button, string fileName = null)
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().Last();
                Button press = dialog.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
                if (press == null) return;
                timer.Stop();
                if (fileName != null)
                    dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = fileName;
                press.PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// Shows the dialog and lets the test work it. What the user's steps or the dialog's loop throw is thrown here,
        /// except Mono's own unimplemented designer parts (its property grid paints a BoundField's
        /// DataField through one), which a designer host's handler also leaves alone.
        /// </summary>
        public DialogResult ShowDialog(Form dialog)
        {
            Exception failure = null;
            System.Threading.ThreadExceptionEventHandler record = (sender, e) =>
            {
                if (!(e.Exception is NotImplementedException) && failure == null) failure = e.Exception;
            };
            // Mono keeps what a BeginInvoke callback throws for EndInvoke, so the user's own failure is caught here.
            dialog.Shown += delegate { dialog.BeginInvoke(new Action(() => { try { _user(dialog); } catch (Exception e) { failure = e; dialog.Close(); } })); };
            Application.ThreadException += record;
            try
            {
                DialogResult result = dialog.ShowDialog();
                if (failure != null) throw new InvalidOperationException("The dialog failed", failure);
                return result;
            }
            finally
            {
                Application.ThreadException -= record;
            }
        }

        public void CloseDropDown() { }
        public void DropDownControl(Control control) { }
        public object Instance { get { return _instance; } }
        public PropertyDescriptor PropertyDescriptor { get { return _property; } }
        public IContainer Container { get { return null; } }
        public bool OnComponentChanging() { return true; }
        public void OnComponentChanged() { }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }
    }
}
