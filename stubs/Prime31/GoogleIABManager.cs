// Stands in for Prime31's GoogleIABManager: the billing events the game subscribes to.
using System;

namespace Prime31
{
	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
#pragma warning disable 0067
		// The stand-in store always supports billing, so this is never raised.
		public static event Action<string> billingNotSupportedEvent;
#pragma warning restore 0067

		internal static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}
	}
}
