// Stand-in for PlayFab's UUnit PlayFab.UUnit.UUnitTestSuite: collects the tests of every concrete
// test case class by reflection and runs them one per RunOneTest() call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PlayFab.UUnit
{
	public class UUnitTestSuite
	{
		readonly List<MethodInfo> tests = new List<MethodInfo>();
		readonly UUnitTestResult result = new UUnitTestResult();
		int next;

		/// <summary>Adds the tests of every concrete subclass of testCaseType in the loaded assemblies.</summary>
		public void FindAndAddAllTestCases(Type testCaseType)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				foreach (Type type in types)
				{
					if (type.IsAbstract || !type.IsSubclassOf(testCaseType))
						continue;
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
						if (method.Name.StartsWith("Test") && method.ReturnType == typeof(void) && method.GetParameters().Length == 0)
							tests.Add(method);
				}
			}
		}

		/// <summary>Runs the next test on a fresh instance of its case. True once every test has run.</summary>
		public bool RunOneTest()
		{
			if (next < tests.Count)
			{
				MethodInfo test = tests[next++];
				string testName = test.ReflectedType.Name + "." + test.Name;
				try
				{
					var testCase = (UUnitTestCase)Activator.CreateInstance(test.ReflectedType);
					testCase.SetUp();
					try
					{
						test.Invoke(testCase, null);
					}
					finally
					{
						testCase.TearDown();
					}
					result.Passed();
				}
				catch (Exception e)
				{
					Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
					result.Failed(testName, cause.Message);
				}
			}
			return next >= tests.Count;
		}

		public UUnitTestResult GetResults()
		{
			return result;
		}
	}
}
