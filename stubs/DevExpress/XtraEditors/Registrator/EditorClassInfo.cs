// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>
    /// An editor known by name: its control, settings and view-info types, its painter and its
    /// accessibility type. An editor whose EditorTypeName is registered
    /// takes the registered settings type; settings of that name draw through the registered
    /// view info and painter.
    /// </summary>
    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible)
        {
            Name = name;
            EditorType = editorType;
            PropertiesType = propertiesType;
            ViewInfoType = viewInfoType;
            Painter = painter;
        }

        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter,
            bool designTimeVisible, EditImageIndexes imageIndex, Type accessibleType)
            : this(name, editorType, propertiesType, viewInfoType, painter, designTimeVisible)
        {
            AccessibleType = accessibleType;
        }

        internal string Name { get; }

        internal Type EditorType { get; }

        internal Type PropertiesType { get; }

        internal Type ViewInfoType { get; }

        internal BaseEditPainter Painter { get; }

        internal Type AccessibleType { get; }

        internal RepositoryItem CreateRepositoryItem()
        {
            return (RepositoryItem)Activator.CreateInstance(PropertiesType);
        }

        internal BaseEditViewInfo CreateViewInfo(RepositoryItem item)
        {
            return (BaseEditViewInfo)Activator.CreateInstance(ViewInfoType, item);
        }
    }
}
