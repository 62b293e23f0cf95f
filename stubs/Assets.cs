// Stand-ins for the outside assets the scripts name, written from their callers: the minimap
// (KGFMapSystem, KGFMapIcon), the car camera (RCCCarCamera) and the ad banners (IAS_Manager).
using UnityEngine;

public class KGFMapSystem : MonoBehaviour
{
	public GameObject target;

	public void SetTarget(GameObject target)
	{
		this.target = target;
	}
}

public class KGFMapIcon : MonoBehaviour
{
	public bool visible, arrow;

	public void SetVisibility(bool visible)
	{
		this.visible = visible;
	}

	public void SetArrowUsage(bool arrow)
	{
		this.arrow = arrow;
	}
}

public class RCCCarCamera : MonoBehaviour
{
	public Transform playerCar;
}

public class IAS_Manager : MonoBehaviour
{
	public static IAS_Manager Instance;

	void Awake()
	{
		Instance = this;
	}

	public void ResetMainBanners()
	{
		Debug.Log("Ad banners reset");
	}
}
