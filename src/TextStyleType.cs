/*
 * Text style categories; TitleBig is zero, the default for unset fields.
 */
using UnityEngine;

public enum TextStyleType {
	TitleBig,
	TitleContent,
	Text,
	Button,
	BigContent,
	BigButton	
}
