/*
 * Turns a ResponseStatus into a success flag.
 */
using System.Security.Cryptography;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi
{
	public class CommonTypesUtil
	{
		public static bool StatusIsSuccess(ResponseStatus status)
		{
			// Statuses with a positive underlying value succeed; zero and negative ones fail.
			return status > 0;
		}
	}
}
