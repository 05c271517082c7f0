/*
 * Base record for items guarded by access rights. It stores the AccessData rules and, in
 * AccessFlags, what the current user may do with the item. When an active user is attached, the
 * flags come from that user's GetAccess and are recomputed on each of the user's OnUpdate events;
 * without one, the rules' default flags apply. Changes to Access reach subclasses through
 * NotifyChanged(AccessItem) with a snapshot of the prior state.
 */
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{
    public abstract record AccessItem : INotifyPropertyChanged, IDisposable
    {
        private IActiveUser? _activeUser;
        private AccessData _access = AccessData.EveryoneReadOnly;
        private AccessFlags _accessFlags = AccessFlags.None;

        public event PropertyChangedEventHandler? PropertyChanged;
        protected AccessItem() { }
        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="original"></param>
        protected AccessItem(AccessItem original)
        {
            // Copies only the access rules, so a copy starts with AccessFlags None, no active user
            // and no OnUpdate subscription.
            _access = original._access;
        }

        /// <summary>
        /// Defines the access rights for this object
        /// </summary>
        public virtual AccessData Access
        {
            get => _access;
            set
            {
                // Snapshot taken before the assignment so overrides of NotifyChanged can compare
                // against the previous state.
                AccessItem old = this with { };
                _access = value;
                if (_activeUser is IActiveUser user)
                {
                    AccessFlags = user.GetAccess(value);
                }
                else
                {
                    AccessFlags = value.DefaultAcces;
                }
                NotifyChanged(old);
            }
        }

        /// <summary>
        /// The active user's access to this.
        /// </summary>
        public AccessFlags AccessFlags
        {
            get => _accessFlags;
            set
            {
                // Raises PropertyChanged on every assignment, even when the value is unchanged.
                _accessFlags = value;
                NotifyChanged(nameof(AccessFlags));
            }
        }

        protected virtual void NotifyChanged(AccessItem old)
        {
            // nop
        }


        protected void NotifyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new(propertyName));
        }

        public IActiveUser? ActiveUser
        {
            get => _activeUser;
            set
            {
                // Reassigning the same user returns early, so the OnUpdate handler is not attached
                // a second time for it.
                if (value == _activeUser)
                {
                    return;
                }

                // Detaches from the previous user first so it stops driving this item's flags.
                if (_activeUser != null)
                {
                    _activeUser.OnUpdate -= User_OnUserChanged;
                    _activeUser = null;
                }

                // Null leaves _activeUser cleared, and AccessFlags stay as they were.
                if (value != null)
                {
                    IActiveUser user = value;
                    if (user != _activeUser)
                    {
                        // Flags are computed from the current rules before subscribing, so the
                        // item is current as soon as the user is set.
                        AccessFlags = user.GetAccess(Access);
                        user.OnUpdate += User_OnUserChanged;
                        _activeUser = value;
                    }
                }
                // Subclasses are told after every real change, including a change to null.
                OnActiveUserChanged(value);
            }
        }

        protected virtual void OnActiveUserChanged(IActiveUser? value)
        {
            // nop
        }

        private void User_OnUserChanged(IActiveUser user)
        {
            AccessFlags = user.GetAccess(Access);
        }

        #region IDisposable
        // To detect redundant calls
        protected bool DisposedValue { get; private set; }
        /// <summary>
        /// Only detaches from the active user; a second call does nothing because DisposedValue is
        /// already set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!DisposedValue)
            {
                if (disposing)
                {
                    if (_activeUser != null)
                    {
                        _activeUser.OnUpdate -= User_OnUserChanged;
                    }
                }

                DisposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion


    }
}
