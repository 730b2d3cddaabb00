/*
 * Keeps the ControlInfo entries of one CusBlinky and looks them up by the control's Name rather
 * than by reference, so two controls with the same name map to the same entry. The named Remove
 * overloads and Clear reset the IQAControl fields that CusBlinky.SetMessage sets, and they dispose
 * each removed entry, which destroys its icon window. The plain IList members only change the
 * list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Validation
{
    internal class ControlInfoCollection : IList<ControlInfo>
    {
        private List<ControlInfo> _controlInfo = new List<ControlInfo>();

        /// <summary>
        /// A linear scan comparing names, so an entry whose control has an empty Name matches any
        /// other control with an empty Name.
        /// </summary>
        public bool IsExists(Control control)
        {
            foreach (var item in _controlInfo)
            {
                if (item.Control.Name == control.Name)
                {
                    return true;
                }
            }

            return false;
        }

        public ControlInfo GetControlInfo(Control control)
        {
            foreach (var item in _controlInfo)
            {
                if (item.Control.Name == control.Name)
                {
                    return item;
                }
            }

            return null;
        }

        public void Add(ControlInfo info)
        {
            _controlInfo.Add(info);
        }

        /// <summary>
        /// The QA fields are reset before the entry leaves the list, and the entry is disposed
        /// last, once it can no longer be reached through the collection.
        /// </summary>
        public void Remove(ControlInfo info)
        {
            ClearQAInfo(info.Control);
            _controlInfo.Remove(info);
            info.Dispose();
        }

        /// <summary>
        /// Does nothing when no entry has the control's name. The fields are reset on the stored
        /// entry's control, which may be a different object with the same name.
        /// </summary>
        public void Remove(Control control)
        {
            var controlInfo = GetControlInfo(control);
            if (null != controlInfo)
            {
                ClearQAInfo(controlInfo.Control);
                _controlInfo.Remove(controlInfo);
                controlInfo.Dispose();
            }
        }

        /// <summary>
        /// Null entries are skipped. The list is emptied only after the loop, because removing
        /// items inside the foreach would break the enumerator.
        /// </summary>
        public void Clear()
        {
            foreach (var item in _controlInfo)
            {
                if (item != null)
                {
                    ClearQAInfo(item.Control);
                    item.Dispose();
                }
            }
            _controlInfo.Clear();
        }

        /// <summary>
        /// Undoes what SetMessage writes: there BlinkyType is the severity's hash code, and here -1
        /// marks that no message is set.
        /// </summary>
        private void ClearQAInfo(Control control)
        {
            if (control is IQAControl)
            {
                (control as IQAControl).IsBlinkyVisible = false;
                (control as IQAControl).BlinkyType = -1;
                (control as IQAControl).BlinkyMessage = string.Empty;
            }
        }
        #region IList<ControlInfo> Members

        public int IndexOf(ControlInfo item)
        {
            return _controlInfo.IndexOf(item);
        }

        public void Insert(int index, ControlInfo item)
        {
            _controlInfo.Insert(index, item);
        }

        /// <summary>
        /// Like the indexer setter and the explicit ICollection.Remove, this neither resets the QA
        /// fields nor disposes the entry.
        /// </summary>
        public void RemoveAt(int index)
        {
            _controlInfo.RemoveAt(index);
        }

        public ControlInfo this[int index]
        {
            get {
                return _controlInfo[index];
            }
            set {
                _controlInfo[index] = value;
            }
        }

        #endregion

        #region ICollection<ControlInfo> Members

        public bool Contains(ControlInfo item)
        {
            return _controlInfo.Contains(item);
        }

        public void CopyTo(ControlInfo[] array, int arrayIndex)
        {
            _controlInfo.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _controlInfo.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        bool ICollection<ControlInfo>.Remove(ControlInfo item)
        {
            return _controlInfo.Remove(item);
        }

        #endregion

        #region IEnumerable<ControlInfo> Members

        public IEnumerator<ControlInfo> GetEnumerator()
        {
            return _controlInfo.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _controlInfo.GetEnumerator();
        }

        #endregion
    }
}
