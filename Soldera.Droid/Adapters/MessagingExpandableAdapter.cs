/*
 * Shows messages as a two-level list: each entry of the constructor's list is a group, and its
 * ChildrenMessages are the child rows beneath it. Group rows and child rows use the same
 * row_child_messaging layout and are filled the same way. Each shows the sender's name, the
 * subject, and a background colour chosen by whether the message is unread for the signed-in
 * user's id. Counts and child lookups run LINQ over ChildrenMessages on every call, and ids are
 * plain positions.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Soldera.SA.PHSA;
using Soldera.Models.Phs;
using System.Linq;

namespace Soldera.Droid.Adapters
{
    class MessagingExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        List<Message> listGroup;
        List<Message> lstChild;
        Activity _activity;
        /// <summary>
        /// The group list is stored by reference, so GroupCount and the views follow later changes
        /// to the caller's list.
        /// </summary>
        public MessagingExpandableAdapter(Activity activity, List<Message> listGroup)
        {
            this._activity = activity;
            this.listGroup = listGroup;
        }

        public override int GroupCount
        {
            get
            {
                return listGroup.Count;
            }
        }
        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }
        /// <summary>
        /// Count() walks ChildrenMessages when it is not a collection; a message with no replies
        /// reports 0 and shows no child rows.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            return listGroup[groupPosition].ChildrenMessages.Count();
        }
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var child = _activity.LayoutInflater.Inflate(Resource.Layout.row_child_messaging, parent, false);
            var fromUser = child.FindViewById<TextView>(Resource.Id.txtToUserName);
            var subject = child.FindViewById<TextView>(Resource.Id.txtSubject);

            var childMessage = listGroup[groupPosition].ChildrenMessages;
            // ElementAt steps through the replies to childPosition, which comes from
            // GetChildrenCount and so stays between 0 and the count minus one.
            var childItem = childMessage.ElementAt(childPosition);
            fromUser.Text = childItem.FromUser.Name;
            subject.Text = childItem.Subject;
            // Unread state is checked against the signed-in user's id: unread rows get the unread
            // colour resource, all others the read one.
            if (childItem.HasUnRead(SolderaApp.currentUser.UserId))
            {
                child.FindViewById<FrameLayout>(Resource.Id.lytmessagesmiddle).SetBackgroundResource(Resource.Color.icons_text_color_message_unread);
            }
            else
            {
                child.FindViewById<FrameLayout>(Resource.Id.lytmessagesmiddle).SetBackgroundResource(Resource.Color.icons_text_color_message_read);
            }
            return child;
        }
        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return null;
        }
        /// <summary>
        /// Group ids are positions, which shift when messages are added or removed, matching
        /// HasStableIds returning false.
        /// </summary>
        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {

            // Groups reuse the child layout, so a parent message looks the same as its replies.
            var group = _activity.LayoutInflater.Inflate(Resource.Layout.row_child_messaging, parent, false);            
            var item = listGroup[groupPosition];
            TextView fromUser = group.FindViewById<TextView>(Resource.Id.txtToUserName);
            // The sender's name is written into the txtToUserName view, as it is for child rows.
            fromUser.Text = item.FromUser.Name;
            TextView subject = group.FindViewById<TextView>(Resource.Id.txtSubject);
            subject.Text = item.Subject;
            if (item.HasUnRead(SolderaApp.currentUser.UserId))
            {
                group.FindViewById<FrameLayout>(Resource.Id.lytmessagesmiddle).SetBackgroundResource(Resource.Color.icons_text_color_message_unread);
            }
            else
            {
                group.FindViewById<FrameLayout>(Resource.Id.lytmessagesmiddle).SetBackgroundResource(Resource.Color.icons_text_color_message_read);
            }

            return group;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

    }

}
