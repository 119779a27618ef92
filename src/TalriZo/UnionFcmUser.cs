/*
 * Holds a snapshot of a Java user object. The constructor reads its id, nick, type and access
 * token once through JNI getter calls, so later changes on the Java side are not seen. The getters
 * and toString only return or join these copied strings.
 */
using System;
using UnityEngine;
namespace TalriZo{
	public class UnionFcmUser
	{		 
		public UnionFcmUser(AndroidJavaObject user)
		{
			userId = user.Call<String>("getUserId");
			nick = user.Call<String>("getNick");
			type = user.Call<String>("getType");
			accessToken = user.Call<String>("getAccessToken");
		}
        public String getUserId()
        {
            return userId;
        }

		public String getNick()
		{
			return nick;
		}

		public String getType()
		{
			return type;
		}

		public String getAccessToken()
		{
			return accessToken;
		}

		public String toString()
		{
			return "userId = " + userId + ", nick = " + nick + ", type = " + type + ", accessToken = " + accessToken;
		}

		private String userId;
		private String nick;
		private String type;
		private String accessToken;

      
	}
}
