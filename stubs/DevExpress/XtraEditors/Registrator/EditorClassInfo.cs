// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>An editor known by name: its control, settings and view-info types and its painter.</summary>
    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible)
        {
            Name = name;
            EditorType = editorType;
            PropertiesType = propertiesType;
            ViewInfoType = viewInfoType;
            Painter = painter;
            DesignTimeVisible = designTimeVisible;
        }

        internal string Name { get; }

        internal Type EditorType { get; }

        internal Type PropertiesType { get; }

        internal Type ViewInfoType { get; }

        internal BaseEditPainter Painter { get; }

        internal bool DesignTimeVisible { get; }
    }
}
