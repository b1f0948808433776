[System.Diagnostics.DebuggerNonUserCode()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
internal sealed class ImageResources
{
	private static global::System.Resources.ResourceManager resourceMan;

	/// <summary>
	/// Null means the current UI culture is used for lookups.
	/// </summary>
	private static global::System.Globalization.CultureInfo resourceCulture;

	internal ImageResources()
	{
	}

	internal static global::System.Resources.ResourceManager GetResourceManager()
	{
		// The resource manager is created lazily on first use and cached in a static field.
		if (object.ReferenceEquals(resourceMan, null))
		{
			// The base name must match the embedded resource in this assembly, or every getter
			// throws MissingManifestResourceException.
			global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixledor.resources.resources", typeof(ImageResources).Assembly);
			resourceMan = temp;
		}
		return resourceMan;
	}

	internal static global::System.Globalization.CultureInfo GetResourceCulture()
	{
		return resourceCulture;
	}

	internal static void SetResourceCulture(global::System.Globalization.CultureInfo value)
	{
		// Applies to every later getter call.
		resourceCulture = value;
	}

	internal static System.Drawing.Bitmap GetBitmap01()
	{
		// Each getter looks up a name from ResourceStrings and casts the result. A missing entry
		// gives null, and a non-bitmap entry throws InvalidCastException.
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319489), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetOverviewImage()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319512), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetOverviewPressedImage()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319518), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetOverviewHoverImage()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319469), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetBitmap05()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319488), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetErrorImage()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319447), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetBitmap07()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319398), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetBitmap08()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319420), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetBitmap09()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319381), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetBitmap10()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319333), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetBitmap11()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319347), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}

	internal static System.Drawing.Bitmap GetWarningImage()
	{
		object obj = GetResourceManager().GetObject(ResourceStrings.Get(-1639319310), resourceCulture);
		return ((System.Drawing.Bitmap)(obj));
	}
}
