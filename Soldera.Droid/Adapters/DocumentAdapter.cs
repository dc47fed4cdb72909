/*
 * Lists documents by file name, one row per entry of the list given to the constructor, inflating
 * a new row_documents view for each position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Soldera.Models.Phs;

namespace Soldera.Droid.Adapters
{
    class DocumentAdapter : BaseAdapter
    {
        private List<Document> lstDocuments;
        Activity _activity;

        public DocumentAdapter(Activity activity, List<Document> documents)
        {
            this._activity = activity;
            this.lstDocuments = documents;
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
        /// <summary>
        /// Every row reports id 0 and GetItem gives null, so rows can only be told apart by their
        /// position.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }
        public override int Count
        {
            get
            {
                return lstDocuments.Count;
            }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = _activity.LayoutInflater.Inflate(Resource.Layout.row_documents, parent, false);
            var item = lstDocuments[position];
            var txtName = view.FindViewById<TextView>(Resource.Id.txt_name);
            // A null FileName is formatted as an empty string, leaving that row's text blank.
            txtName.Text = string.Format("{0}", item.FileName);
            return view;
        }

    }
    class DocumentAdapterViewHolder : Java.Lang.Object
    {

    }
}
