using UnityEngine;

 
public class CharacterAnimation : MonoBehaviour
{
   	private Transform path;
	
	// Checks where to grab the asset for animation
	public void SetPath(string _path)
	{
		// Must be called before any other method here; each one reads the animation component on
		// this child.
		path = transform.FindChild(_path);
	}
	
	public void SetAnimation(string _name, float _speed)
	{
		path.animation.Play(_name);
		path.animation[_name].speed = _speed;
	}
	
	public void SetMixingTransform(string _name, string _path)
	{
		// Path is searched from this object, not from the animated child.
		path.animation[_name].AddMixingTransform(transform.Find(_path));
	}
	
	public void SetAnimationLayer(string _name, int _layer)
	{
		path.animation[_name].layer = _layer;
	}
	
	public int GetAnimationLayer(string _name)
	{
		return path.animation[_name].layer;
	}
	
	public void StopAnimation(string _name)
	{
		path.animation.Stop(_name);
	}
	
	public void SetBlendAnimation(string _name, float _speed)
	{
		path.animation.Blend(_name);
		path.animation[_name].speed = _speed;
	}
	
	public void SetCrossFadeAnimation(string _name, float _speed)
	{
		path.animation.CrossFade(_name);
		path.animation[_name].speed = _speed;
	}
	
	public bool IsAnimationPlaying(string _name)
	{
		return path.animation.IsPlaying(_name);
	}
	
	public float GetAnimationLength(string _name)
	{
		return path.animation[_name].length;
	}
	
	public void SetSpeed(string _name, float _speed)
	{
		path.animation[_name].speed = _speed;
	}
	
	public float GetSpeed(string _name)
	{
		return path.animation[_name].speed;
	}
}
