/*
 * Declares an abstract MonoBehaviour with no members; all behaviour lives in derived types.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Assertions;
using Zaltarex.Advertising;
using Zaltarex.Config;
using Zaltarex.Reporting;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Zaltarex.Engagement
{
    public abstract class MissionsManager : MonoBehaviour
    {
    }
}
