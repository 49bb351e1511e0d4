/*
 * Caches a GameObject's transform, mesh renderer, animation and script of type T in one call to
 * mAssign; any missing component is stored as null.
 */
using UnityEngine;

public class clGenericHolder<T> where T:MonoBehaviour
{
	public GameObject pObject = null;
	public Transform pTransform = null;
	public MeshRenderer pMeshRender = null;
	public Animation pAnimation = null;
	public T pScript = null;
	
	public void mAssign(ref GameObject aGameObject)
	{
		pObject = aGameObject;
		pTransform = aGameObject.transform;
		pMeshRender = aGameObject.GetComponent<MeshRenderer>();
		pAnimation = aGameObject.GetComponent<Animation>();
		pScript = aGameObject.GetComponent<T>();
	}
}
