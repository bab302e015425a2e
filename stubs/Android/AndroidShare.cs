// Stands in for the Android share sheet (social posting): each post handed to it is recorded.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidShare
{
	public class Post
	{
		public string caption;
		public string message;
		public Texture2D image;
	}

	public static List<Post> Posts = new List<Post>();

	public static void Share(string caption, string message, Texture2D image)
	{
		Posts.Add(new Post { caption = caption, message = message, image = image });
	}

	// Signing in succeeds.
	public static bool Login() => true;

	public static void Logout() { }
}
