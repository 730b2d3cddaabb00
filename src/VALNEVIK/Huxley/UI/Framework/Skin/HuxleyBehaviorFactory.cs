using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using VALNEVIK.Huxley.UI.Controls.Layouts;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// Finds, builds and connects the style behaviour of each component. The behaviour of a type
    /// is the class that declares IComponentBehavior of exactly that type itself (a generic
    /// behaviour is closed over it); a behaviour that only inherits the declaration is skipped.
    /// One call on a form styles the whole form: each component gets one behaviour.
    /// </summary>
    public class HuxleyBehaviorFactory : IBehaviorFactory
    {
        private readonly Dictionary<Type, object> _services;
        private readonly ConditionalWeakTable<object, object> _connected = new ConditionalWeakTable<object, object>();
        private Dictionary<Type, Type> _behaviorTypes;

        public HuxleyBehaviorFactory(ISkinManager skinManager, ISkinFactory skinFactory, ISkinConfiguration skinConfiguration)
        {
            _services = new Dictionary<Type, object>
            {
                { typeof(ISkinManager), skinManager },
                { typeof(ISkinFactory), skinFactory },
                { typeof(ISkinConfiguration), skinConfiguration },
                { typeof(IBehaviorFactory), this }
            };
        }

        public static HuxleyBehaviorFactory Instance { get; } = new HuxleyBehaviorFactory(
            HuxleySkinManager.Instance, new HuxleySkinFactory(HuxleySkinManager.Instance.SkinPalette), new SkinConfiguration());

        public ISkinConfiguration SkinConfiguration => (ISkinConfiguration)_services[typeof(ISkinConfiguration)];

        public TBehavior CreateBehavior<TComponent, TBehavior>(TComponent component)
            where TBehavior : IComponentBehavior<TComponent>
        {
            var behavior = (TBehavior)Build(typeof(TBehavior));
            _connected.Remove(component);
            _connected.Add(component, behavior);
            behavior.Connect(component);
            return behavior;
        }

        /// <summary>
        /// Connects the behaviour of the component's type, unless it has one already, then walks
        /// on into its child controls and components, except below one that asks to be left
        /// alone. A null component does nothing.
        /// </summary>
        public object CreateBehaviorType(Component component)
        {
            if (component == null)
            {
                return null;
            }

            if (!_connected.TryGetValue(component, out var behavior) &&
                BehaviorTypes.TryGetValue(component.GetType(), out var behaviorType))
            {
                behavior = Build(behaviorType);
                _connected.Add(component, behavior);
                Connect(behavior, component);
            }

            if ((component as ISupportLookAndFeel)?.IgnoreChildren == true)
            {
                return behavior;
            }

            if (component is Control control)
            {
                foreach (var child in control.Controls.Cast<Control>().ToList())
                {
                    CreateBehaviorType(child);
                }

                // A control's own context menu is none of its children, so it is handed on too.
                CreateBehaviorType(control.ContextMenuStrip);
            }

            if (component is IComponentCollection collection && collection.Components != null)
            {
                foreach (var child in collection.Components.Cast<Component>().ToList())
                {
                    CreateBehaviorType(child);
                }
            }

            return behavior;
        }

        private static void Connect(object behavior, Component component)
        {
            var connect = typeof(IComponentBehavior<>).MakeGenericType(component.GetType()).GetMethod("Connect");
            try
            {
                connect.Invoke(behavior, new object[] { component });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        private object Build(Type behaviorType)
        {
            var constructor = behaviorType.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .First(c => c.GetParameters().All(p => _services.ContainsKey(p.ParameterType)));
            return constructor.Invoke(constructor.GetParameters().Select(p => _services[p.ParameterType]).ToArray());
        }

        private Dictionary<Type, Type> BehaviorTypes => _behaviorTypes ?? (_behaviorTypes = FindBehaviorTypes(GetType().Assembly));

        private static Dictionary<Type, Type> FindBehaviorTypes(Assembly assembly)
        {
            var found = new Dictionary<Type, Type>();
            foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
            {
                var inherited = type.BaseType?.GetInterfaces() ?? Type.EmptyTypes;
                var declared = type.GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IComponentBehavior<>) && !inherited.Contains(i))
                    .Select(i => i.GetGenericArguments()[0])
                    .Where(t => !t.ContainsGenericParameters)
                    .ToList();

                var baseType = type.BaseType;
                if (!type.IsGenericTypeDefinition && ComponentTypeOf(type) is Type ownType &&
                    (baseType.IsAbstract || baseType.IsGenericType || ComponentTypeOf(baseType) != ownType))
                {
                    // A plain behaviour declares the component type it closes its base behaviour
                    // over, unless a plain behaviour it derives from declared it already.
                    declared.Add(ownType);
                }

                foreach (var componentType in declared)
                {
                    var behaviorType = type.IsGenericTypeDefinition ? Close(type, componentType) : type;
                    if (behaviorType != null)
                    {
                        found[componentType] = behaviorType;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// The T of the BaseComponentBehavior&lt;T&gt; a behaviour derives from, where the behaviour
        /// closes it itself, not through a generic behaviour of its own.
        /// </summary>
        private static Type ComponentTypeOf(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(BaseComponentBehavior<>))
                {
                    var componentType = t.GetGenericArguments()[0];
                    return componentType.IsGenericParameter ? null : componentType;
                }
            }

            return null;
        }

        private static Type Close(Type genericBehavior, Type componentType)
        {
            try
            {
                return genericBehavior.MakeGenericType(componentType);
            }
            catch (ArgumentException)
            {
                // The component does not meet the behaviour's constraints.
                return null;
            }
        }
    }
}
