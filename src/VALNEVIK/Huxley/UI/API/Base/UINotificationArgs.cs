using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A screen's request to its host: the kind of object concerned, the kind of view, the
    /// action and any objects it concerns.
    /// </summary>
    public class UINotificationArgs : EventArgs
    {
        public UINotificationArgs(Type objectType, UIViewType viewType, UIActionTaken actionTaken, object[] objects)
        {
            ObjectType = objectType;
            ViewType = viewType;
            ActionTaken = actionTaken;
            Objects = objects;
        }

        public Type ObjectType { get; }

        public UIViewType ViewType { get; }

        public UIActionTaken ActionTaken { get; }

        public object[] Objects { get; }
    }
}
