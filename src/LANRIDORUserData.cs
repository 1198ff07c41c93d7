/*
 * Serializable name–value pairs, one holding a float and one holding a string.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class CustomVariables {
	public string name;
	public float value;
}

[Serializable]
public class CustomVariablesString  {
	public string name;
	public string value;
}
