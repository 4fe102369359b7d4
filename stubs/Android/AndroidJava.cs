// Stand-in for Unity's Android bridge: there is no Java side here, so calls do nothing.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string class_name, params object[] args) {}
		public void Call(string method_name, params object[] args) {}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string class_name) : base(class_name) {}
		public void CallStatic(string method_name, params object[] args) {}
		public T GetStatic<T>(string field_name) where T : AndroidJavaObject {
			return (T)new AndroidJavaObject(field_name);
		}
	}
}
