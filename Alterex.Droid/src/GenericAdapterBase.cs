using System.Collections.Generic;
using Android.App;
using Android.Widget;

namespace Alterex.Droid
{
    /// <summary>
    /// A list adapter over items, inflating rows from one layout; subclasses fill each row in
    /// GetView.
    /// </summary>
    public abstract class GenericAdapterBase<T> : BaseAdapter<T>
    {
        protected Activity context;
        protected int resource;
        protected List<T> items;

        public GenericAdapterBase(Activity context, int resource, List<T> items)
        {
            this.context = context;
            this.resource = resource;
            this.items = items;
        }

        public override T this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position) => position;
    }
}
