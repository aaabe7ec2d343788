// Stand-in for the Torredex chat SDK: the data it hands to listeners (users, rooms, groups, chat targets, messages, media, notices).
using System.Collections.Generic;

namespace torredex
{
    public class TorredexUser
    {
        public string userId;
        public string nickName;

        public TorredexUser(string userId, string nickName)
        {
            this.userId = userId;
            this.nickName = nickName;
        }
    }

    public class TorredexRoom
    {
        public string roomId;
        public string roomName;
        public List<TorredexUser> memberList = new List<TorredexUser>();

        public TorredexRoom(string roomId)
        {
            this.roomId = roomId;
            roomName = roomId;
        }
    }

    public class TorredexGroup
    {
        public string groupId;
        public string groupName;
        public TorredexGroupType groupType = TorredexGroupType.TorredexGroupTypePublic;
        public TorredexUser owner;
        public List<TorredexUser> memberList = new List<TorredexUser>();

        public TorredexGroup(string groupId)
        {
            this.groupId = groupId;
            groupName = groupId;
        }
    }

    public class TorredexChatTarget
    {
        public TorredexChatTargetType targetType;
        public string targetId;

        public TorredexChatTarget(TorredexChatTargetType targetType, string targetId)
        {
            this.targetType = targetType;
            this.targetId = targetId;
        }
    }

    public class TorredexMedia
    {
        public string mediaId;
        public string path;
        public int duration;
        public TorredexMediaStatus status;
    }

    public class TorredexMessage
    {
        public long msgId;
        public TorredexUser sender;
        public TorredexChatTarget target;
        public string content;
        public TorredexMedia media;
        public TorredexMessageStatus status;
        public long time;

        internal TorredexMessage Copy()
        {
            return (TorredexMessage)MemberwiseClone();
        }
    }

    public class TorredexNotify
    {
        public long notifyId;
        public TorredexUser sender;
        public string content;
    }
}
