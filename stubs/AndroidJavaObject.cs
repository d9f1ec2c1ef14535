// Stand-in for the phone's Java plug-in, reached through Unity's AndroidJavaObject: there is no
// phone here, so each call is printed (class, method, arguments) and answers the type's default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		string className;

		public AndroidJavaObject (string className, params object[] args)
		{
			this.className = className;
		}

		public void Call (string methodName, params object[] args)
		{
			Console.WriteLine ("AndroidJavaObject " + className + "." + methodName + "(" + string.Join (", ", args) + ")");
		}

		public T Call<T> (string methodName, params object[] args)
		{
			Call (methodName, args);
			return default(T);
		}
	}
}
