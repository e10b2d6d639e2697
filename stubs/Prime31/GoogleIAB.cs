// Stands in for Prime31's GoogleIAB (Google Play billing set-up): billing is supported on this store.
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		public static void init(string publicKey)
		{
			Engine.Print("[billing] init: supported");
			GoogleIABManager.RaiseBillingSupported();
		}
	}
}
