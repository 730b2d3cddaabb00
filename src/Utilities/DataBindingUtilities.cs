using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Utilities
{
    /// <summary>
    /// Encapsulates an expression binding.
    /// </summary>
    /// <typeparam name="TModel">The model to perform the expression on.</typeparam>
    /// <typeparam name="TType">The type that will be returned.</typeparam>
    public class ExpressionBinding<TModel, TType>
        : Binding
    {
        /// <summary>
        /// Computes the control value from the whole model instead of reading the bound member.
        /// </summary>
        private readonly Func<TModel, TType> _operation;

        #region Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionBinding{TModel,TType}"/> class.
        /// </summary>
        /// <param name="propertyName">The property of the control.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="dataMember">The data member.</param>
        /// <param name="operation">The operation to perform when retrieving the value.</param>
        public ExpressionBinding(
            string propertyName,
            object dataSource,
            string dataMember,
            Func<TModel, TType> operation)
            : base(propertyName, dataSource, dataMember)
        {
            _operation = operation ?? throw new ArgumentNullException(nameof(operation));
        }

        #endregion
        #region Implementation

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Binding.Format"/> 
        /// event. This is used when the value is transferred from the data source to the control.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.ConvertEventArgs"/> that contains the event data.</param>
        protected override void OnFormat(ConvertEventArgs e)
        {
            // DataSource must be a TModel or the cast throws. The member value passed in is
            // replaced by the computed one before handlers run.
            e.Value = _operation((TModel)DataSource);
            base.OnFormat(e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Binding.Parse"/> 
        /// event. This is used when the value is transferred from the control to the data source.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.ConvertEventArgs"/> that contains the event data.</param>
        protected override void OnParse(ConvertEventArgs e)
        {
            // The value entered in the control is passed on as typed, and the binding converts it
            // to the member's type.
            base.OnParse(e);
        }

        #endregion
    }

    /// <summary>
    /// Use to create notifications about specific 
    /// properties changing in a class.
    /// </summary>
    /// <typeparam name="TModel">The class type that this will be used on.</typeparam>
    [Serializable]
    public class Observable<TModel>
        : INotifyPropertyChanged
    {
        // The subscribers are the bindings and their controls, which are not serialized with
        // the model.
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the member name from an expression such as m =&gt; m.Total;
        /// anything else throws.
        /// </summary>
        protected void NotifyPropertyChanged<TType>(Expression<Func<TModel, TType>> expression)
        {
            var member = expression.Body as MemberExpression;
            if (member != null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(member.Member.Name));
                return;
            }
            throw new ArgumentException($"Expression is not a property expression.");
        }

        public void Bind<TControl, TType>(TControl control,
            Expression<Func<TControl, TType>> to,
            Expression<Func<TModel, TType>> from)
            where TControl : Control
        {
            (var controlPropertyName, var modelPropertyName) = GetBindingInfo(to, from);
            // Only names are taken from the expressions, so both must be plain member accesses;
            // the model object itself is the data source.
            control.DataBindings.Add(controlPropertyName, this, modelPropertyName);
        }

        public void Bind<TControl, TControlProperty, TModelProperty>(TControl control,
            Expression<Func<TControl, TControlProperty>> to, 
            Expression<Func<TModel, TModelProperty>> from,
            Func<TModel, TControlProperty> converter)
            where TControl : Control
        {
            (var controlPropertyName, var modelPropertyName) = GetBindingInfo(to, from);
            // The converter gives the control value, so the control and model member types may
            // differ.
            control.DataBindings.Add(new ExpressionBinding<TModel, TControlProperty>(
                controlPropertyName, this, modelPropertyName, converter));
        }

        private (string ControlPropertyName, string ModelPropertyName) GetBindingInfo<TControl, TControlProperty, TModelProperty>(
            Expression<Func<TControl, TControlProperty>> to,
            Expression<Func<TModel, TModelProperty>> from)
        {
            var toName = to.Body as MemberExpression;
            if (toName != null)
            {
                var fromName = from.Body as MemberExpression;
                if (fromName != null)
                {
                    return (toName.Member.Name, fromName.Member.Name);
                }
            }
            // Both expressions must be member accesses; a call, cast or constant throws.
            throw new ArgumentException($"Expression is not a property expression.");
        }
    }
}
