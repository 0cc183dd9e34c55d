/*
 * Empty MonoBehaviour that adds no fields or behaviour to its GameObject.
 */
using UnityEngine;
using System.IO;	//导入System.IO命名空间

public class DataHelper : MonoBehaviour {
	
	
}
