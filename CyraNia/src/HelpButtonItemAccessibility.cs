/*
 * Gives a DotNetBar ButtonItem an accessible object whose reported Name is the item's own Name, by
 * wrapping the base class's accessible object. Every overridden member of the wrapper forwards to
 * the wrapped object, with two exceptions. The Name getter returns the name captured when the
 * wrapper was built. The Value getter returns the wrapped object's Name.
 */
using System;
using System.Drawing;
using System.Runtime.Remoting;
using System.Windows.Forms;

namespace CyraNia
{
    class HelpButtonItemAccessibility : DevComponents.DotNetBar.ButtonItem
    {
        public override AccessibleObject AccessibleObject
        {
            get
            {
                // A new wrapper is built on every access, so the name it reports is the item's
                // Name at that moment.
                return new HelpButtonAccessibleObjectWrapper(base.AccessibleObject, this.Name);
            }
        }

        /// <summary>
        /// Forwards to the accessible object it wraps. Name and Value are handled separately: each
        /// setter writes to the wrapped object, but the matching getter does not read back what was
        /// written.
        /// </summary>
        public class HelpButtonAccessibleObjectWrapper : AccessibleObject
        {
            private readonly AccessibleObject _ao;
            /// <summary>
            /// Fixed at construction; later changes to the item's Name only show up through a newly
            /// built wrapper.
            /// </summary>
            private readonly string realName;

            public HelpButtonAccessibleObjectWrapper(
                AccessibleObject ao,
                string name
                )
            {
                _ao = ao;
                realName = name;
            }
            public override Rectangle Bounds
            {
                get
                {
                    return _ao.Bounds;
                }
            }
            public override string DefaultAction
            {
                get
                {
                    return _ao.DefaultAction;
                }
            }
            public override string Description
            {
                get
                {
                    return _ao.Description;
                }
            }
            public override AccessibleObject GetChild(int index)
            {
                return _ao.GetChild(index);
            }
            public override void DoDefaultAction()
            {
                _ao.DoDefaultAction();
            }
            public override ObjRef CreateObjRef(Type requestedType)
            {
                return _ao.CreateObjRef(requestedType);
            }
            public override bool Equals(object obj)
            {
                // Equality and hash code both defer to the wrapped object, so the two stay
                // consistent with each other.
                return _ao.Equals(obj);
            }
            public override int GetChildCount()
            {
                return _ao.GetChildCount();
            }
            public override AccessibleObject GetFocused()
            {
                return _ao.GetFocused();
            }
            public override int GetHashCode()
            {
                return _ao.GetHashCode();
            }
            public override int GetHelpTopic(out string fileName)
            {
                return _ao.GetHelpTopic(out fileName);
            }
            public override AccessibleObject GetSelected()
            {
                return _ao.GetSelected();
            }
            public override string Help
            {
                get
                {
                    return _ao.Help;
                }
            }
            public override AccessibleObject HitTest(
                int x,
                int y
                )
            {
                return _ao.HitTest(x, y);
            }
            public override object InitializeLifetimeService()
            {
                return _ao.InitializeLifetimeService();
            }
            public override string KeyboardShortcut
            {
                get
                {
                    return _ao.KeyboardShortcut;
                }
            }
            public override string Name
            {
                get
                {
                    // Setting Name writes to the wrapped object, but this getter still returns
                    // realName: after setting "X", reading Name gives the item's name, not "X".
                    return realName;
                }
                set
                {
                    _ao.Name = value;
                }
            }
            public override AccessibleObject Navigate(
                AccessibleNavigation navdir
                )
            {
                return _ao.Navigate(navdir);
            }
            public override AccessibleObject Parent
            {
                get
                {
                    return _ao.Parent;
                }
            }
            public override AccessibleRole Role
            {
                get
                {
                    return _ao.Role;
                }
            }
            public override void Select(AccessibleSelection flags)
            {
                _ao.Select(flags);
            }
            public override AccessibleStates State
            {
                get
                {
                    return _ao.State;
                }
            }
            public override string ToString()
            {
                return _ao.ToString();
            }
            public override string Value
            {
                get
                {
                    // Reads the wrapped object's Name, not its Value. So after Value is set to "Y"
                    // through the setter below, this getter still returns the wrapped Name, not
                    // "Y".
                    return _ao.Name;
                }
                set
                {
                    _ao.Value = value;
                }
            }
        }
    }
}
