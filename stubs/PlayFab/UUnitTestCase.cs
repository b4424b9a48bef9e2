// Stand-in for PlayFab's UUnit PlayFab.UUnit.UUnitTestCase: the base of a test case class. Each
// public void method without parameters whose name starts with "Test" is one test.
namespace PlayFab.UUnit
{
	public abstract class UUnitTestCase
	{
		/// <summary>Runs before each test of this case.</summary>
		public virtual void SetUp()
		{
		}

		/// <summary>Runs after each test of this case, whether it passed or not.</summary>
		public virtual void TearDown()
		{
		}
	}
}
