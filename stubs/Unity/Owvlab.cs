// Stands in for the outside platform SDK: no network; the context that Init returns keeps what it was given and grants nothing.
using UnityEngine;

namespace Com.Pelnetor.Buskit3D.BuskitPrefabs { }

namespace Com.Pelnetor.Buskit3D.BusPelnetorMajor { }

namespace Com.Pelnetor.Buskit3D.OwvlabMajor
{
    public class Owvlab : MonoBehaviour
    {
        public OwvlabContext Init(string marketUrl, string appGuid, string appKey, string account) =>
            new OwvlabContext { marketUrl = marketUrl, appGuid = appGuid, appKey = appKey, account = account };
    }

    public class OwvlabContext
    {
        public string marketUrl, appGuid, appKey, account;
    }
}
