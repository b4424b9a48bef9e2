/*
 * Finds every UUnitTestCase subclass on Start and then runs one test per frame in Update,
 * spreading the suite over frames. When RunOneTest reports the suite done, it logs the summary and
 * destroys its own GameObject, which ends the updates.
 */
using UnityEngine;

namespace PlayFab.UUnit
{
    public class UnityIncrementalTestRunner : MonoBehaviour
    {
        private UUnitTestSuite suite = new UUnitTestSuite();

        public UnityIncrementalTestRunner()
        {
        }

        public void Start()
        {
            suite.FindAndAddAllTestCases(typeof(UUnitTestCase));
        }

        public void Update()
        {
            if (suite.RunOneTest())
            {
                // Test suite with one test method has finished.
                UUnitTestResult result = suite.GetResults();
                Debug.Log(result.Summary());
                Destroy(this.gameObject);
            }
        }
    }
}
