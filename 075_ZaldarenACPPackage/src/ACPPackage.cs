/*
 * Finds installed community packages under per-user application data folders and builds ACPInfo
 * objects from them. GetPackages scans each subfolder of the Engage folder and keeps valid
 * packages sorted by title. The count and single-package lookups build on GetPackages, the id list
 * reads folder names directly, and EnsureInstalled performs a silent install of a package file.
 */
namespace Zaldaren.ACP.Package
{
	using System;
	using System.IO;
	using System.Collections.Specialized;
	using System.Collections;

	public class ACPPackage
	{
		public ACPPackage(){}

		/// <summary>
		/// Recomputed on every read, as the CommunityTemplates folder under Zaldaren\Engage in the
		/// roaming application data folder.
		/// </summary>
		public static string EngagePath
		{
			get
			{
				string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				string engagepath = Path.Combine(appdata, @"Zaldaren\Engage");
                string engagepkgspath = Path.Combine(engagepath, "CommunityTemplates");
                return engagepkgspath;
			}
		}

		public static string PresenterPath
		{
			get
			{
                string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string presenterpath = Path.Combine(appdata, @"Zaldaren\Presenter");
                string presenterpkgspath = Path.Combine(presenterpath, "CommunityTemplates");
				return presenterpkgspath;
			}
		}

		public static string FileExtension { get { return ".artpkg"; } }

		/// <summary>
		/// Only the engage product is handled; any other gives an empty array. Invalid packages are
		/// left out. The caller receives the ACPInfo objects and is responsible for disposing them.
		/// </summary>
		public static ACPInfo[] GetPackages( PackageProduct product )
		{
			ArrayList arr = new ArrayList();
			switch( product )
			{
				case PackageProduct.engage:
					if( Directory.Exists( EngagePath ) )
                    {
						foreach( string d in Directory.GetDirectories( EngagePath ) )
                        {
							ACPInfo pres = new ACPInfo( d );
							if( pres.IsValid )
								arr.Add( pres );
                        }

                    }
					break;
			}
			arr.Sort();
			return arr.ToArray( typeof( ACPInfo ) ) as ACPInfo[];
		}

		/// <summary>
		/// Loads and disposes every package just to count them, so only valid packages are counted.
		/// </summary>
		public static int GetPackageCount( PackageProduct product )
		{
			ACPInfo[] pkgs = GetPackages( product );
			int count = pkgs.Length;
			foreach( ACPInfo pkg in pkgs )
				pkg.Dispose();
			return count;
		}

		/// <summary>
		/// Returns subfolder names without reading any manifest, so folders that hold no valid
		/// package are included.
		/// </summary>
		public static string[] GetPackageIDs( PackageProduct product )
		{
			StringCollection coll = new StringCollection();
			switch( product )
			{
				case PackageProduct.engage:
					if( Directory.Exists( EngagePath ) )
						foreach( string folder in Directory.GetDirectories( EngagePath ) )
						{
							DirectoryInfo di = new DirectoryInfo( folder );
							coll.Add( di.Name );
						}
					break;
			}
			string[] arr = new string[coll.Count];
			coll.CopyTo( arr, 0 );
			return arr;
		}


		/// <summary>
		/// The unique id is matched case-insensitively. The first match is kept and all other
		/// packages are disposed. Returns null if none match; the caller must dispose a returned
		/// package.
		/// </summary>
		public static ACPInfo GetPackage( PackageProduct product, string id )
		{
			ACPInfo[] pkges = GetPackages( product );
			ACPInfo found = null;
			foreach( ACPInfo p in pkges )
			{
				if( found == null && p.UniqueId.ToLower() == id.ToLower() )
					found = p;
				else
					p.Dispose();
			}
			return found;
		}

		/// <summary>
		/// Installs silently and discards the result. An equal or newer installed version cancels
		/// the install, while an older one is overwritten without a prompt.
		/// </summary>
		public static void EnsureInstalled( string packagePath )
		{
			using( ACPInfo pack = new ACPInfo( packagePath ) )
			{
				pack.Install( true );
			}
		}
	}
}
