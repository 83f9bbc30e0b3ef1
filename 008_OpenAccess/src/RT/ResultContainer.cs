/*
 * Serializable carrier of a result list and the names of a class and a method. HandBack resolves
 * the class by name, returns silently if it is missing, and passes the list to that class's public
 * static method taking one object. GetDelegate wraps HandBack as a CrossAppDomainDelegate.
 */
namespace OpenAccess.RT{
 using System.Collections;
using System.Reflection;
using OpenAccess.Reflect;

[System.Serializable] public class ResultContainer  {
			internal ArrayList result;
			internal string className;
			internal string methodName;
			public void HandBack(){
				OpenAccess.Reflect.Class c=ClassHelper.forName(className);
				if(c==null) {
					return;
				}
				System.Type[] types=new System.Type[]{typeof(object)};
				MethodInfo mi=c.ToType().GetMethod(methodName,types);
				mi.Invoke(null,new object[]{result});
			}
			public ResultContainer ()
			{
			}
			public ResultContainer(ArrayList result,string clsname,string methodname){
				this.result=result;
				this.className=clsname;
				this.methodName=methodname;
			}
			public System.CrossAppDomainDelegate GetDelegate(){
				return new System.CrossAppDomainDelegate(this.HandBack);
			}
		}
}
