/*
 * Forwards a sign-in token result to the constructor's delegate as status code, auth code, email
 * and ID token, in that order.
 */
using System;

using UnityEngine;

namespace GooglePlayGames.Android
{
	internal partial class TokenResultCallback : Com.Google.Android.Gms.Common.Api.ResultCallbackProxy<TokenResult>
	{
		private System.Action<int, string, string, string> callback;

		public TokenResultCallback(System.Action<int, string, string, string> callback)
		{
			this.callback = callback;
		}

		public override void OnResult(TokenResult arg_Result_1)
		{
			// With no delegate, the result is dropped.
			if (callback != null)
			{
				callback(arg_Result_1.getStatusCode(), arg_Result_1.getAuthCode(), arg_Result_1.getEmail(), arg_Result_1.getIdToken());
			}
		}

		public override string toString()
		{
			return ToString();
		}
	}
}
