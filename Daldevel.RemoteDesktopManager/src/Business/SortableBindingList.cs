using System.Collections.Generic;
using System.ComponentModel;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A bindable list that the views can sort.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        public SortableBindingList(IList<T> list) : base(list)
        {
        }
    }
}
