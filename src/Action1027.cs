/*
 * Loads pending friend invitations and the friend list into Role.Instance, replacing both lists.
 * Each section starts with a count sent as a string, followed by that many records of user id,
 * role name and icon. Invitations come first and must be read in full before the friend count.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 好友列表返回
/// </summary>
public class Action1027 : BaseAction {

    private ActionResult actionResult = null;
    public Action1027() : base(1027)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }

        actionResult = new ActionResult();

        int invitenum;
        // A count that is not a valid integer is treated as 0, and then no records are read for
        // that section.
        if(!int.TryParse(reader.readString(),out invitenum))
        {
            invitenum = 0;
        }
        // The list is reset before the count check, so a count of 0 or below still clears
        // invitations from an earlier load.
        Role.Instance.InviteFriends = new List<Role.FriendData>();
        // A negative count also skips the section, and "InviteFriends" is added to the result only
        // when records exist.
        if (invitenum > 0)
        {
            ActionResult[] InviteFriends = new ActionResult[invitenum];
            reader.recordBegin();
            for (int i = 0; i < invitenum; i++)
            {
                ActionResult us = new ActionResult();

                us["UserID"] = reader.getInt();
                us["RoleName"] = reader.readString();
                us["RoleIcon"] = reader.readString();
                InviteFriends[i] = us;
            }
            reader.recordEnd();
            actionResult["InviteFriends"] = InviteFriends;
            for (int i = 0; i < invitenum; i++)
            {
                Role.FriendData data = new Role.FriendData
                {
                    UserID = InviteFriends[i].Get<int>("UserID"),
                    RoleName = InviteFriends[i].Get<string>("RoleName"),
                    RoleIcon = InviteFriends[i].Get<string>("RoleIcon")
                };
                Role.Instance.InviteFriends.Add(data);
            }
        }
        int friendnum;
        if (!int.TryParse(reader.readString(), out friendnum))
        {
            friendnum = 0;
        }
        // Same rule as for invitations: the friend list is always replaced, and "Friends" appears
        // in the result only when the count is positive.
        Role.Instance.Friends = new List<Role.FriendData>();
        if (friendnum > 0)
        {
            ActionResult[] Friends = new ActionResult[friendnum];
            reader.recordBegin();
            for (int i = 0; i < friendnum; i++)
            {
                ActionResult us = new ActionResult();

                us["UserID"] = reader.getInt();
                us["RoleName"] = reader.readString();
                us["RoleIcon"] = reader.readString();
                Friends[i] = us;
            }
            reader.recordEnd();
            actionResult["Friends"] = Friends;

            for (int i = 0; i < friendnum; i++)
            {
                Role.FriendData data = new Role.FriendData
                {
                    UserID = Friends[i].Get<int>("UserID"),
                    RoleName = Friends[i].Get<string>("RoleName"),
                    RoleIcon = Friends[i].Get<string>("RoleIcon")
                };
                Role.Instance.Friends.Add(data);
            }
        }
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
