/*
 * Forwards play, blend, cross-fade, layer, speed and query calls to the legacy Animation component
 * on one child transform chosen by SetPath. Every other method goes through that child, so SetPath
 * must run first.
 */
using UnityEngine;

 
public class CharacterAnimation : MonoBehaviour
{
   	private Transform animated_child;
	
	// Checks where to grab the asset for animation
	public void SetPath(string _path)
	{
		// The path is relative to this transform; if no child matches, animated_child is null.
		animated_child = transform.FindChild(_path);
	}
	
	public void SetAnimation(string _name, float _speed)
	{
		animated_child.animation.Play(_name);
		// Speed is set after Play and applies to that clip's state; the blend and cross-fade
		// methods do the same.
		animated_child.animation[_name].speed = _speed;
	}
	
	public void SetMixingTransform(string _name, string _path)
	{
		// The mixing path is looked up under this object, not under the animated child.
		animated_child.animation[_name].AddMixingTransform(transform.Find(_path));
	}
	
	public void SetAnimationLayer(string _name, int _layer)
	{
		animated_child.animation[_name].layer = _layer;
	}
	
	public int GetAnimationLayer(string _name)
	{
		return animated_child.animation[_name].layer;
	}
	
	public void StopAnimation(string _name)
	{
		animated_child.animation.Stop(_name);
	}
	
	public void SetBlendAnimation(string _name, float _speed)
	{
		animated_child.animation.Blend(_name);
		animated_child.animation[_name].speed = _speed;
	}
	
	public void SetCrossFadeAnimation(string _name, float _speed)
	{
		animated_child.animation.CrossFade(_name);
		animated_child.animation[_name].speed = _speed;
	}
	
	public bool IsAnimationPlaying(string _name)
	{
		return animated_child.animation.IsPlaying(_name);
	}
	
	public float GetAnimationLength(string _name)
	{
		return animated_child.animation[_name].length;
	}
	
	public void SetSpeed(string _name, float _speed)
	{
		animated_child.animation[_name].speed = _speed;
	}
	
	public float GetSpeed(string _name)
	{
		return animated_child.animation[_name].speed;
	}
}
