/*
 * Gives concrete, serializable UnityEvent types, so fields with fixed parameter lists can be saved
 * and wired up in the inspector. Each four-argument type starts with object. The other three slots
 * cover every mix of float, int, string, bool and object, except float, float, float and float,
 * float, int. The last four types take one string, one int, two ints or one float.
 */
namespace UnityEvents
{
    /// <summary>
    /// Passes object, float, float, string.
    /// </summary>
    [System.Serializable]
    public class OFFS : UnityEngine.Events.UnityEvent<object, float, float, string>
    {

    }
    /// <summary>
    /// Passes object, float, float, bool.
    /// </summary>
    [System.Serializable]
    public class OFFB : UnityEngine.Events.UnityEvent<object, float, float, bool>
    {

    }
    /// <summary>
    /// Passes object, float, float, object.
    /// </summary>
    [System.Serializable]
    public class OFFO : UnityEngine.Events.UnityEvent<object, float, float, object>
    {

    }
    /// <summary>
    /// Passes object, float, int, float.
    /// </summary>
    [System.Serializable]
    public class OFIF : UnityEngine.Events.UnityEvent<object, float, int, float>
    {

    }
    /// <summary>
    /// Passes object, float, int, int.
    /// </summary>
    [System.Serializable]
    public class OFII : UnityEngine.Events.UnityEvent<object, float, int, int>
    {

    }
    /// <summary>
    /// Passes object, float, int, string.
    /// </summary>
    [System.Serializable]
    public class OFIS : UnityEngine.Events.UnityEvent<object, float, int, string>
    {

    }
    /// <summary>
    /// Passes object, float, int, bool.
    /// </summary>
    [System.Serializable]
    public class OFIB : UnityEngine.Events.UnityEvent<object, float, int, bool>
    {

    }
    /// <summary>
    /// Passes object, float, int, object.
    /// </summary>
    [System.Serializable]
    public class OFIO : UnityEngine.Events.UnityEvent<object, float, int, object>
    {

    }
    /// <summary>
    /// Passes object, float, string, float.
    /// </summary>
    [System.Serializable]
    public class OFSF : UnityEngine.Events.UnityEvent<object, float, string, float>
    {

    }
    /// <summary>
    /// Passes object, float, string, int.
    /// </summary>
    [System.Serializable]
    public class OFSI : UnityEngine.Events.UnityEvent<object, float, string, int>
    {

    }
    /// <summary>
    /// Passes object, float, string, string.
    /// </summary>
    [System.Serializable]
    public class OFSS : UnityEngine.Events.UnityEvent<object, float, string, string>
    {

    }
    /// <summary>
    /// Passes object, float, string, bool.
    /// </summary>
    [System.Serializable]
    public class OFSB : UnityEngine.Events.UnityEvent<object, float, string, bool>
    {

    }
    /// <summary>
    /// Passes object, float, string, object.
    /// </summary>
    [System.Serializable]
    public class OFSO : UnityEngine.Events.UnityEvent<object, float, string, object>
    {

    }
    /// <summary>
    /// Passes object, float, bool, float.
    /// </summary>
    [System.Serializable]
    public class OFBF : UnityEngine.Events.UnityEvent<object, float, bool, float>
    {

    }
    /// <summary>
    /// Passes object, float, bool, int.
    /// </summary>
    [System.Serializable]
    public class OFBI : UnityEngine.Events.UnityEvent<object, float, bool, int>
    {

    }
    /// <summary>
    /// Passes object, float, bool, string.
    /// </summary>
    [System.Serializable]
    public class OFBS : UnityEngine.Events.UnityEvent<object, float, bool, string>
    {

    }
    /// <summary>
    /// Passes object, float, bool, bool.
    /// </summary>
    [System.Serializable]
    public class OFBB : UnityEngine.Events.UnityEvent<object, float, bool, bool>
    {

    }
    /// <summary>
    /// Passes object, float, bool, object.
    /// </summary>
    [System.Serializable]
    public class OFBO : UnityEngine.Events.UnityEvent<object, float, bool, object>
    {

    }
    /// <summary>
    /// Passes object, float, object, float.
    /// </summary>
    [System.Serializable]
    public class OFOF : UnityEngine.Events.UnityEvent<object, float, object, float>
    {

    }
    /// <summary>
    /// Passes object, float, object, int.
    /// </summary>
    [System.Serializable]
    public class OFOI : UnityEngine.Events.UnityEvent<object, float, object, int>
    {

    }
    /// <summary>
    /// Passes object, float, object, string.
    /// </summary>
    [System.Serializable]
    public class OFOS : UnityEngine.Events.UnityEvent<object, float, object, string>
    {

    }
    /// <summary>
    /// Passes object, float, object, bool.
    /// </summary>
    [System.Serializable]
    public class OFOB : UnityEngine.Events.UnityEvent<object, float, object, bool>
    {

    }
    /// <summary>
    /// Passes object, float, object, object.
    /// </summary>
    [System.Serializable]
    public class OFOO : UnityEngine.Events.UnityEvent<object, float, object, object>
    {

    }
    /// <summary>
    /// Passes object, int, float, float.
    /// </summary>
    [System.Serializable]
    public class OIFF : UnityEngine.Events.UnityEvent<object, int, float, float>
    {

    }
    /// <summary>
    /// Passes object, int, float, int.
    /// </summary>
    [System.Serializable]
    public class OIFI : UnityEngine.Events.UnityEvent<object, int, float, int>
    {

    }
    /// <summary>
    /// Passes object, int, float, string.
    /// </summary>
    [System.Serializable]
    public class OIFS : UnityEngine.Events.UnityEvent<object, int, float, string>
    {

    }
    /// <summary>
    /// Passes object, int, float, bool.
    /// </summary>
    [System.Serializable]
    public class OIFB : UnityEngine.Events.UnityEvent<object, int, float, bool>
    {

    }
    /// <summary>
    /// Passes object, int, float, object.
    /// </summary>
    [System.Serializable]
    public class OIFO : UnityEngine.Events.UnityEvent<object, int, float, object>
    {

    }
    /// <summary>
    /// Passes object, int, int, float.
    /// </summary>
    [System.Serializable]
    public class OIIF : UnityEngine.Events.UnityEvent<object, int, int, float>
    {

    }
    /// <summary>
    /// Passes object, int, int, int.
    /// </summary>
    [System.Serializable]
    public class OIII : UnityEngine.Events.UnityEvent<object, int, int, int>
    {

    }
    /// <summary>
    /// Passes object, int, int, string.
    /// </summary>
    [System.Serializable]
    public class OIIS : UnityEngine.Events.UnityEvent<object, int, int, string>
    {

    }
    /// <summary>
    /// Passes object, int, int, bool.
    /// </summary>
    [System.Serializable]
    public class OIIB : UnityEngine.Events.UnityEvent<object, int, int, bool>
    {

    }
    /// <summary>
    /// Passes object, int, int, object.
    /// </summary>
    [System.Serializable]
    public class OIIO : UnityEngine.Events.UnityEvent<object, int, int, object>
    {

    }
    /// <summary>
    /// Passes object, int, string, float.
    /// </summary>
    [System.Serializable]
    public class OISF : UnityEngine.Events.UnityEvent<object, int, string, float>
    {

    }
    /// <summary>
    /// Passes object, int, string, int.
    /// </summary>
    [System.Serializable]
    public class OISI : UnityEngine.Events.UnityEvent<object, int, string, int>
    {

    }
    /// <summary>
    /// Passes object, int, string, string.
    /// </summary>
    [System.Serializable]
    public class OISS : UnityEngine.Events.UnityEvent<object, int, string, string>
    {

    }
    /// <summary>
    /// Passes object, int, string, bool.
    /// </summary>
    [System.Serializable]
    public class OISB : UnityEngine.Events.UnityEvent<object, int, string, bool>
    {

    }
    /// <summary>
    /// Passes object, int, string, object.
    /// </summary>
    [System.Serializable]
    public class OISO : UnityEngine.Events.UnityEvent<object, int, string, object>
    {

    }
    /// <summary>
    /// Passes object, int, bool, float.
    /// </summary>
    [System.Serializable]
    public class OIBF : UnityEngine.Events.UnityEvent<object, int, bool, float>
    {

    }
    /// <summary>
    /// Passes object, int, bool, int.
    /// </summary>
    [System.Serializable]
    public class OIBI : UnityEngine.Events.UnityEvent<object, int, bool, int>
    {

    }
    /// <summary>
    /// Passes object, int, bool, string.
    /// </summary>
    [System.Serializable]
    public class OIBS : UnityEngine.Events.UnityEvent<object, int, bool, string>
    {

    }
    /// <summary>
    /// Passes object, int, bool, bool.
    /// </summary>
    [System.Serializable]
    public class OIBB : UnityEngine.Events.UnityEvent<object, int, bool, bool>
    {

    }
    /// <summary>
    /// Passes object, int, bool, object.
    /// </summary>
    [System.Serializable]
    public class OIBO : UnityEngine.Events.UnityEvent<object, int, bool, object>
    {

    }
    /// <summary>
    /// Passes object, int, object, float.
    /// </summary>
    [System.Serializable]
    public class OIOF : UnityEngine.Events.UnityEvent<object, int, object, float>
    {

    }
    /// <summary>
    /// Passes object, int, object, int.
    /// </summary>
    [System.Serializable]
    public class OIOI : UnityEngine.Events.UnityEvent<object, int, object, int>
    {

    }
    /// <summary>
    /// Passes object, int, object, string.
    /// </summary>
    [System.Serializable]
    public class OIOS : UnityEngine.Events.UnityEvent<object, int, object, string>
    {

    }
    /// <summary>
    /// Passes object, int, object, bool.
    /// </summary>
    [System.Serializable]
    public class OIOB : UnityEngine.Events.UnityEvent<object, int, object, bool>
    {

    }
    /// <summary>
    /// Passes object, int, object, object.
    /// </summary>
    [System.Serializable]
    public class OIOO : UnityEngine.Events.UnityEvent<object, int, object, object>
    {

    }
    /// <summary>
    /// Passes object, string, float, float.
    /// </summary>
    [System.Serializable]
    public class OSFF : UnityEngine.Events.UnityEvent<object, string, float, float>
    {

    }
    /// <summary>
    /// Passes object, string, float, int.
    /// </summary>
    [System.Serializable]
    public class OSFI : UnityEngine.Events.UnityEvent<object, string, float, int>
    {

    }
    /// <summary>
    /// Passes object, string, float, string.
    /// </summary>
    [System.Serializable]
    public class OSFS : UnityEngine.Events.UnityEvent<object, string, float, string>
    {

    }
    /// <summary>
    /// Passes object, string, float, bool.
    /// </summary>
    [System.Serializable]
    public class OSFB : UnityEngine.Events.UnityEvent<object, string, float, bool>
    {

    }
    /// <summary>
    /// Passes object, string, float, object.
    /// </summary>
    [System.Serializable]
    public class OSFO : UnityEngine.Events.UnityEvent<object, string, float, object>
    {

    }
    /// <summary>
    /// Passes object, string, int, float.
    /// </summary>
    [System.Serializable]
    public class OSIF : UnityEngine.Events.UnityEvent<object, string, int, float>
    {

    }
    /// <summary>
    /// Passes object, string, int, int.
    /// </summary>
    [System.Serializable]
    public class OSII : UnityEngine.Events.UnityEvent<object, string, int, int>
    {

    }
    /// <summary>
    /// Passes object, string, int, string.
    /// </summary>
    [System.Serializable]
    public class OSIS : UnityEngine.Events.UnityEvent<object, string, int, string>
    {

    }
    /// <summary>
    /// Passes object, string, int, bool.
    /// </summary>
    [System.Serializable]
    public class OSIB : UnityEngine.Events.UnityEvent<object, string, int, bool>
    {

    }
    /// <summary>
    /// Passes object, string, int, object.
    /// </summary>
    [System.Serializable]
    public class OSIO : UnityEngine.Events.UnityEvent<object, string, int, object>
    {

    }
    /// <summary>
    /// Passes object, string, string, float.
    /// </summary>
    [System.Serializable]
    public class OSSF : UnityEngine.Events.UnityEvent<object, string, string, float>
    {

    }
    /// <summary>
    /// Passes object, string, string, int.
    /// </summary>
    [System.Serializable]
    public class OSSI : UnityEngine.Events.UnityEvent<object, string, string, int>
    {

    }
    /// <summary>
    /// Passes object, string, string, string.
    /// </summary>
    [System.Serializable]
    public class OSSS : UnityEngine.Events.UnityEvent<object, string, string, string>
    {

    }
    /// <summary>
    /// Passes object, string, string, bool.
    /// </summary>
    [System.Serializable]
    public class OSSB : UnityEngine.Events.UnityEvent<object, string, string, bool>
    {

    }
    /// <summary>
    /// Passes object, string, string, object.
    /// </summary>
    [System.Serializable]
    public class OSSO : UnityEngine.Events.UnityEvent<object, string, string, object>
    {

    }
    /// <summary>
    /// Passes object, string, bool, float.
    /// </summary>
    [System.Serializable]
    public class OSBF : UnityEngine.Events.UnityEvent<object, string, bool, float>
    {

    }
    /// <summary>
    /// Passes object, string, bool, int.
    /// </summary>
    [System.Serializable]
    public class OSBI : UnityEngine.Events.UnityEvent<object, string, bool, int>
    {

    }
    /// <summary>
    /// Passes object, string, bool, string.
    /// </summary>
    [System.Serializable]
    public class OSBS : UnityEngine.Events.UnityEvent<object, string, bool, string>
    {

    }
    /// <summary>
    /// Passes object, string, bool, bool.
    /// </summary>
    [System.Serializable]
    public class OSBB : UnityEngine.Events.UnityEvent<object, string, bool, bool>
    {

    }
    /// <summary>
    /// Passes object, string, bool, object.
    /// </summary>
    [System.Serializable]
    public class OSBO : UnityEngine.Events.UnityEvent<object, string, bool, object>
    {

    }
    /// <summary>
    /// Passes object, string, object, float.
    /// </summary>
    [System.Serializable]
    public class OSOF : UnityEngine.Events.UnityEvent<object, string, object, float>
    {

    }
    /// <summary>
    /// Passes object, string, object, int.
    /// </summary>
    [System.Serializable]
    public class OSOI : UnityEngine.Events.UnityEvent<object, string, object, int>
    {

    }
    /// <summary>
    /// Passes object, string, object, string.
    /// </summary>
    [System.Serializable]
    public class OSOS : UnityEngine.Events.UnityEvent<object, string, object, string>
    {

    }
    /// <summary>
    /// Passes object, string, object, bool.
    /// </summary>
    [System.Serializable]
    public class OSOB : UnityEngine.Events.UnityEvent<object, string, object, bool>
    {

    }
    /// <summary>
    /// Passes object, string, object, object.
    /// </summary>
    [System.Serializable]
    public class OSOO : UnityEngine.Events.UnityEvent<object, string, object, object>
    {

    }
    /// <summary>
    /// Passes object, bool, float, float.
    /// </summary>
    [System.Serializable]
    public class OBFF : UnityEngine.Events.UnityEvent<object, bool, float, float>
    {

    }
    /// <summary>
    /// Passes object, bool, float, int.
    /// </summary>
    [System.Serializable]
    public class OBFI : UnityEngine.Events.UnityEvent<object, bool, float, int>
    {

    }
    /// <summary>
    /// Passes object, bool, float, string.
    /// </summary>
    [System.Serializable]
    public class OBFS : UnityEngine.Events.UnityEvent<object, bool, float, string>
    {

    }
    /// <summary>
    /// Passes object, bool, float, bool.
    /// </summary>
    [System.Serializable]
    public class OBFB : UnityEngine.Events.UnityEvent<object, bool, float, bool>
    {

    }
    /// <summary>
    /// Passes object, bool, float, object.
    /// </summary>
    [System.Serializable]
    public class OBFO : UnityEngine.Events.UnityEvent<object, bool, float, object>
    {

    }
    /// <summary>
    /// Passes object, bool, int, float.
    /// </summary>
    [System.Serializable]
    public class OBIF : UnityEngine.Events.UnityEvent<object, bool, int, float>
    {

    }
    /// <summary>
    /// Passes object, bool, int, int.
    /// </summary>
    [System.Serializable]
    public class OBII : UnityEngine.Events.UnityEvent<object, bool, int, int>
    {

    }
    /// <summary>
    /// Passes object, bool, int, string.
    /// </summary>
    [System.Serializable]
    public class OBIS : UnityEngine.Events.UnityEvent<object, bool, int, string>
    {

    }
    /// <summary>
    /// Passes object, bool, int, bool.
    /// </summary>
    [System.Serializable]
    public class OBIB : UnityEngine.Events.UnityEvent<object, bool, int, bool>
    {

    }
    /// <summary>
    /// Passes object, bool, int, object.
    /// </summary>
    [System.Serializable]
    public class OBIO : UnityEngine.Events.UnityEvent<object, bool, int, object>
    {

    }
    /// <summary>
    /// Passes object, bool, string, float.
    /// </summary>
    [System.Serializable]
    public class OBSF : UnityEngine.Events.UnityEvent<object, bool, string, float>
    {

    }
    /// <summary>
    /// Passes object, bool, string, int.
    /// </summary>
    [System.Serializable]
    public class OBSI : UnityEngine.Events.UnityEvent<object, bool, string, int>
    {

    }
    /// <summary>
    /// Passes object, bool, string, string.
    /// </summary>
    [System.Serializable]
    public class OBSS : UnityEngine.Events.UnityEvent<object, bool, string, string>
    {

    }
    /// <summary>
    /// Passes object, bool, string, bool.
    /// </summary>
    [System.Serializable]
    public class OBSB : UnityEngine.Events.UnityEvent<object, bool, string, bool>
    {

    }
    /// <summary>
    /// Passes object, bool, string, object.
    /// </summary>
    [System.Serializable]
    public class OBSO : UnityEngine.Events.UnityEvent<object, bool, string, object>
    {

    }
    /// <summary>
    /// Passes object, bool, bool, float.
    /// </summary>
    [System.Serializable]
    public class OBBF : UnityEngine.Events.UnityEvent<object, bool, bool, float>
    {

    }
    /// <summary>
    /// Passes object, bool, bool, int.
    /// </summary>
    [System.Serializable]
    public class OBBI : UnityEngine.Events.UnityEvent<object, bool, bool, int>
    {

    }
    /// <summary>
    /// Passes object, bool, bool, string.
    /// </summary>
    [System.Serializable]
    public class OBBS : UnityEngine.Events.UnityEvent<object, bool, bool, string>
    {

    }
    /// <summary>
    /// Passes object, bool, bool, bool.
    /// </summary>
    [System.Serializable]
    public class OBBB : UnityEngine.Events.UnityEvent<object, bool, bool, bool>
    {

    }
    /// <summary>
    /// Passes object, bool, bool, object.
    /// </summary>
    [System.Serializable]
    public class OBBO : UnityEngine.Events.UnityEvent<object, bool, bool, object>
    {

    }
    /// <summary>
    /// Passes object, bool, object, float.
    /// </summary>
    [System.Serializable]
    public class OBOF : UnityEngine.Events.UnityEvent<object, bool, object, float>
    {

    }
    /// <summary>
    /// Passes object, bool, object, int.
    /// </summary>
    [System.Serializable]
    public class OBOI : UnityEngine.Events.UnityEvent<object, bool, object, int>
    {

    }
    /// <summary>
    /// Passes object, bool, object, string.
    /// </summary>
    [System.Serializable]
    public class OBOS : UnityEngine.Events.UnityEvent<object, bool, object, string>
    {

    }
    /// <summary>
    /// Passes object, bool, object, bool.
    /// </summary>
    [System.Serializable]
    public class OBOB : UnityEngine.Events.UnityEvent<object, bool, object, bool>
    {

    }
    /// <summary>
    /// Passes object, bool, object, object.
    /// </summary>
    [System.Serializable]
    public class OBOO : UnityEngine.Events.UnityEvent<object, bool, object, object>
    {

    }
    /// <summary>
    /// Passes object, object, float, float.
    /// </summary>
    [System.Serializable]
    public class OOFF : UnityEngine.Events.UnityEvent<object, object, float, float>
    {

    }
    /// <summary>
    /// Passes object, object, float, int.
    /// </summary>
    [System.Serializable]
    public class OOFI : UnityEngine.Events.UnityEvent<object, object, float, int>
    {

    }
    /// <summary>
    /// Passes object, object, float, string.
    /// </summary>
    [System.Serializable]
    public class OOFS : UnityEngine.Events.UnityEvent<object, object, float, string>
    {

    }
    /// <summary>
    /// Passes object, object, float, bool.
    /// </summary>
    [System.Serializable]
    public class OOFB : UnityEngine.Events.UnityEvent<object, object, float, bool>
    {

    }
    /// <summary>
    /// Passes object, object, float, object.
    /// </summary>
    [System.Serializable]
    public class OOFO : UnityEngine.Events.UnityEvent<object, object, float, object>
    {

    }
    /// <summary>
    /// Passes object, object, int, float.
    /// </summary>
    [System.Serializable]
    public class OOIF : UnityEngine.Events.UnityEvent<object, object, int, float>
    {

    }
    /// <summary>
    /// Passes object, object, int, int.
    /// </summary>
    [System.Serializable]
    public class OOII : UnityEngine.Events.UnityEvent<object, object, int, int>
    {

    }
    /// <summary>
    /// Passes object, object, int, string.
    /// </summary>
    [System.Serializable]
    public class OOIS : UnityEngine.Events.UnityEvent<object, object, int, string>
    {

    }
    /// <summary>
    /// Passes object, object, int, bool.
    /// </summary>
    [System.Serializable]
    public class OOIB : UnityEngine.Events.UnityEvent<object, object, int, bool>
    {

    }
    /// <summary>
    /// Passes object, object, int, object.
    /// </summary>
    [System.Serializable]
    public class OOIO : UnityEngine.Events.UnityEvent<object, object, int, object>
    {

    }
    /// <summary>
    /// Passes object, object, string, float.
    /// </summary>
    [System.Serializable]
    public class OOSF : UnityEngine.Events.UnityEvent<object, object, string, float>
    {

    }
    /// <summary>
    /// Passes object, object, string, int.
    /// </summary>
    [System.Serializable]
    public class OOSI : UnityEngine.Events.UnityEvent<object, object, string, int>
    {

    }
    /// <summary>
    /// Passes object, object, string, string.
    /// </summary>
    [System.Serializable]
    public class OOSS : UnityEngine.Events.UnityEvent<object, object, string, string>
    {

    }
    /// <summary>
    /// Passes object, object, string, bool.
    /// </summary>
    [System.Serializable]
    public class OOSB : UnityEngine.Events.UnityEvent<object, object, string, bool>
    {

    }
    /// <summary>
    /// Passes object, object, string, object.
    /// </summary>
    [System.Serializable]
    public class OOSO : UnityEngine.Events.UnityEvent<object, object, string, object>
    {

    }
    /// <summary>
    /// Passes object, object, bool, float.
    /// </summary>
    [System.Serializable]
    public class OOBF : UnityEngine.Events.UnityEvent<object, object, bool, float>
    {

    }
    /// <summary>
    /// Passes object, object, bool, int.
    /// </summary>
    [System.Serializable]
    public class OOBI : UnityEngine.Events.UnityEvent<object, object, bool, int>
    {

    }
    /// <summary>
    /// Passes object, object, bool, string.
    /// </summary>
    [System.Serializable]
    public class OOBS : UnityEngine.Events.UnityEvent<object, object, bool, string>
    {

    }
    /// <summary>
    /// Passes object, object, bool, bool.
    /// </summary>
    [System.Serializable]
    public class OOBB : UnityEngine.Events.UnityEvent<object, object, bool, bool>
    {

    }
    /// <summary>
    /// Passes object, object, bool, object.
    /// </summary>
    [System.Serializable]
    public class OOBO : UnityEngine.Events.UnityEvent<object, object, bool, object>
    {

    }
    /// <summary>
    /// Passes object, object, object, float.
    /// </summary>
    [System.Serializable]
    public class OOOF : UnityEngine.Events.UnityEvent<object, object, object, float>
    {

    }
    /// <summary>
    /// Passes object, object, object, int.
    /// </summary>
    [System.Serializable]
    public class OOOI : UnityEngine.Events.UnityEvent<object, object, object, int>
    {

    }
    /// <summary>
    /// Passes object, object, object, string.
    /// </summary>
    [System.Serializable]
    public class OOOS : UnityEngine.Events.UnityEvent<object, object, object, string>
    {

    }
    /// <summary>
    /// Passes object, object, object, bool.
    /// </summary>
    [System.Serializable]
    public class OOOB : UnityEngine.Events.UnityEvent<object, object, object, bool>
    {

    }
    /// <summary>
    /// Passes four object arguments.
    /// </summary>
    [System.Serializable]
    public class OOOO : UnityEngine.Events.UnityEvent<object, object, object, object>
    {

    }
    /// <summary>
    /// Passes a single string.
    /// </summary>
    [System.Serializable]
    public class S : UnityEngine.Events.UnityEvent<string>
    {

    }
    /// <summary>
    /// Passes a single int.
    /// </summary>
    [System.Serializable]
    public class I : UnityEngine.Events.UnityEvent<int>
    {

    }
    /// <summary>
    /// Passes two ints.
    /// </summary>
    [System.Serializable]
    public class II : UnityEngine.Events.UnityEvent<int, int>
    {

    }
    /// <summary>
    /// Passes a single float.
    /// </summary>
    [System.Serializable]
    public class F : UnityEngine.Events.UnityEvent<float>
    {

    }
}
