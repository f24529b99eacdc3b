/*
 * Turns Java ResultCallback calls into typed C# results: each onResult, typed or raw, ends in the
 * abstract OnResult that subclasses implement.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using Google.Developers;

namespace Com.Google.Android.Gms.Common.Api {
	// Abstract Base Class
	public abstract partial class ResultCallbackProxy<R> : JavaInterfaceProxy, ResultCallback<R>
	  where R : Result {
		public ResultCallbackProxy() : base("com/google/android/gms/common/api/ResultCallback") {}

		public abstract void OnResult(R arg_Result_1);

		public void onResult(R arg_Result_1) { OnResult(arg_Result_1); }
		public void onResult(AndroidJavaObject arg_Result_1) {
			IntPtr ptr = arg_Result_1.GetRawObject();
			R result;
			ConstructorInfo structPointerConstructor = typeof(R).
				GetConstructor(new Type[]{ ptr.GetType() });
			// A constructor that takes the raw pointer is preferred; otherwise a parameterless
			// instance is created and filled from the pointer's memory by marshalling.
			if (structPointerConstructor != null) {
				result = (R)structPointerConstructor.Invoke(new object[]{ ptr });
			} else {
				ConstructorInfo defaultConstructor = typeof(R).
					GetConstructor(new Type[0]);
				result = (R)defaultConstructor.Invoke(new object[0]);
				Marshal.PtrToStructure(ptr, result);
			}
			OnResult(result);
		}
	}
}
