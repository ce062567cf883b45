/*
 * Backs up terrain data to files and restores it, and blends a road mask into the terrain's splat
 * weights. Heights, splat weights, trees and detail layers each get their own file format, written
 * with BufferedFileWriter and read back in the same order with BufferedFileReader. The splatmap
 * path writes groups of four splat layers as RGBA PNGs; RestoreSplatmaps reloads them and hands
 * them to SetSplatmaps, which applies an optional road texture and writes the result back to the
 * terrain. Each restore checks that its file exists first, and the binary restores also check
 * stored sizes against the current terrain before writing.
 */
namespace EasyRoads3Dv3Editor {
	using UnityEngine;
	using UnityEditor;
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Globalization;
	using EasyRoads3Dv3;


	public class ERTerrainHandling{

		#region statics
		public static Terrain[] terrains;
		public static int selectedTerrain;
		public static  string[] terrainStrings;
		/// <summary>
		/// GetTerrainInfo reads this field directly, so it must be assigned before that call.
		/// </summary>
		public static Terrain terrain;	// use this terrain
		public static Terrain tmpTerrain;
		#endregion statics



		#region Terrain info
		/// <summary>
		/// All four outputs stay zero when the terrain has no TerrainData. A sample is the world
		/// distance between neighbouring heightmap points. A terrain 1000 units wide with a
		/// 513-point heightmap gives 1000/512 ≈ 1.953 units per sample. The start values are the
		/// terrain's world X and Z position.
		/// </summary>
		public static void GetTerrainInfo( out float terrainStartLeft, out float terrainStartForward, out float sampleWidth, out float sampleHeight  ) {
			terrainStartLeft = 0f;
			terrainStartForward = 0f;
			sampleWidth = 0f;
			sampleHeight = 0f;
			if( terrain.terrainData != null ) {
				float maxX	= terrain.terrainData.size.x;
				float maxZ	= terrain.terrainData.size.z;
				float width	= terrain.terrainData.heightmapWidth;
				float height	= terrain.terrainData.heightmapHeight;
				// The divisor is width-1 because N heightmap points span N-1 gaps across the
				// terrain's size.
				sampleWidth = maxX/(width-1f);
				sampleHeight = maxZ/(height-1f);

				terrainStartLeft = terrain.gameObject.transform.position.x;
				terrainStartForward = terrain.gameObject.transform.position.z;
			}
		}
		#endregion Terrain info

		#region Splatmap handling
		/// <summary>
		/// Writes the terrain's splat weights as PNG files named path + "/splatMap" + index +
		/// ".png", one file per group of four layers. It returns the number of files written, which
		/// RestoreSplatmaps and GetMap need in order to reload them.
		/// </summary>
		public static int GetSplatmaps( Terrain terrain, string path ) {

			string backUpFolder = "";
			bool msg = false;
			string backupFolder = "";
			bool warningDone = false;

			path += "/splatMap";
			// Rounds up, so 6 layers give 2 textures, and the second texture carries layers 4 and
			// 5 in red and green.
			int alphaCount = Mathf.CeilToInt( terrain.terrainData.alphamapLayers/4f );

			float[,,] map = terrain.terrainData.GetAlphamaps( 0, 0, terrain.terrainData.alphamapHeight, terrain.terrainData.alphamapWidth );

			Color pcolor = Color.white;
		
			float[] backUpMap = new float[ terrain.terrainData.alphamapHeight * terrain.terrainData.alphamapWidth * alphaCount * 4 ];
			int brushc = 0;

			// Texture j packs layers 4j to 4j+3 into its R, G, B and A channels. Channels with no
			// matching layer stay 0.
			for( int j=0;j<alphaCount;j++ ) {

				Texture2D tAlpha = new Texture2D( terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight, TextureFormat.RGBA32, true );

				for( int x=0;x<tAlpha.width;x++ ) {
					for( int y=0; y<tAlpha.height; y++ ) {

						float amap = 0f;
						float bmap = 0f;
						float cmap = 0f;
						float dmap = 0f;

						// The alphamap array is indexed [y, x, layer], while SetPixel takes (x,
						// y).
						if( j*4<terrain.terrainData.alphamapLayers )
							amap = map[ y, x, j*4 ];

						if( j*4+1<terrain.terrainData.alphamapLayers ) {
							bmap = map[ y, x, j*4+1 ];
						}

						if( j*4+2<terrain.terrainData.alphamapLayers ) {
							cmap = map[ y, x, j*4+2 ];
						}

						if( j*4+3<terrain.terrainData.alphamapLayers ) {
							dmap = map[ y, x, j*4+3 ];
						}

						pcolor = new Color( amap, bmap, cmap, dmap );
						tAlpha.SetPixel( x, y, pcolor );
					}
				}

				// The texture is destroyed right after saving because it is an unmanaged Unity
				// object created for this call only. Storing as RGBA32 PNG rounds each weight to
				// one of 256 steps.
				ERFileHandling.SaveTexture2D( path+j+".png", tAlpha );
				GameObject.DestroyImmediate( tAlpha );
				if( msg ) Debug.Log( "Terrain splatmap saved" );
			}
			map = new float[0,0,0];
			backUpMap = null;

			return alphaCount;
		}

		/// <summary>
		/// Loads splatMap0.png, and splatMap1.png when the terrain has more than four layers, from
		/// path + "splatMap". It passes them to SetSplatmaps with an optional road mask. Only two
		/// textures are read, so at most eight layers come from the files. It returns at once when
		/// the terrain has no splat layers or the first file is missing.
		/// </summary>
		public static void RestoreSplatmaps( bool msg, Terrain terrain, string path, Texture2D roadSplat, float opacity, int splatmapLayer  ) {
			if( terrain.terrainData.alphamapLayers==0 )	// no terrain splats in use
				return;

			Texture2D[] a		= new Texture2D[1]; 
			if( terrain.terrainData.alphamapLayers>4 ) a = new Texture2D[2]; 
			path		+= "splatMap";
			Texture2D tAlpha = null;
			Texture2D roadAlpha = new Texture2D( terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight, TextureFormat.RGBA32, false );
		
			if( !File.Exists( path+"0.png" ) ) {			// if no splatmap in use for the terrain
				Debug.LogWarning( "Could not find splatmap at path: "+path+"0.png." );
				GameObject.DestroyImmediate( roadAlpha );
				return;
			}else {

				a[0] = ERFileHandling.LoadTexture2D( path+"0.png", terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight );

				// A missing second file is tolerated. SetSplatmaps then treats layers 4 to 7 as
				// zero before blending.
				if( terrain.terrainData.alphamapLayers>4 && File.Exists( path+"1.png" ) ) {
					a[1] = ERFileHandling.LoadTexture2D( path+"1.png", terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight );
				}

				SetSplatmaps( msg, terrain, path, roadSplat, opacity, splatmapLayer, a, null );
				// The loaded textures are freed after SetSplatmaps because that method only reads
				// their pixels.
				for( int k=0;k<a.Length;k++ ) if( a[k]!=null ) GameObject.DestroyImmediate( a[k] );
				GameObject.DestroyImmediate( roadAlpha );
				a = new Texture2D[0];
				a = null;
			}
		}

		/// <summary>
		/// Builds new splat weights for every alphamap texel and writes them back with
		/// SetAlphamaps. The source is either the textures in terTex or, when terTex is null, the
		/// float map indexed [y, x, layer]. When roadSplat is not null, its alpha times opacity is
		/// the road strength. splatmapLayer (1 to 8) picks which of the first eight layers the road
		/// paints into. Any other value leaves the weights unchanged. Only layers that exist on the
		/// terrain are written.
		/// </summary>
		public static void SetSplatmaps( bool msg, Terrain terrain, string path, Texture2D roadSplat, float opacity, int splatmapLayer, Texture2D[] terTex, float[,,] map ) { 

			float[,,] tmap = terrain.terrainData.GetAlphamaps( 0, 0, terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight );

			Color pcolor;
			Color rcolor = new Color(); 
			Color p2color = new Color();
		
			int iTex = terrain.terrainData.alphamapWidth;
			int jTex = terrain.terrainData.alphamapHeight;

			for( int j = 0; j < jTex; j++ )  {
				for( int i = 0; i < iTex; i++ ) {

					p2color = new Color( 0f, 0f, 0f, 0f );

					// With textures, channel values come straight from the PNG pixels, so layers
					// 0-3 map to R, G, B, A of terTex[0] and layers 4-7 to terTex[1].
					if( terTex!=null ) {
						pcolor = terTex[0].GetPixel( i, j );
		
						if( terrain.terrainData.alphamapLayers>4 ) {
							if( terTex[1]!=null ) p2color = terTex[1].GetPixel( i, j );
						}
					}else {
						pcolor = new Color( 0f, 0f, 0f, 0f );
						p2color = new Color( 0f, 0f, 0f, 0f );

						if( terrain.terrainData.alphamapLayers>0 ) pcolor.r = map[j, i, 0]; 
						if( terrain.terrainData.alphamapLayers>1 ) pcolor.g = map[j, i, 1]; 
						if( terrain.terrainData.alphamapLayers>2 ) pcolor.b = map[j, i, 2];
						if( terrain.terrainData.alphamapLayers>3 ) pcolor.a = map[j, i, 3];
		
						if( terrain.terrainData.alphamapLayers>4 ) p2color.r = map[j, i, 4]; 
						if( terrain.terrainData.alphamapLayers>5 ) p2color.g = map[j, i, 5]; 
						if( terrain.terrainData.alphamapLayers>6 ) p2color.b = map[j, i, 6];
						if( terrain.terrainData.alphamapLayers>7 ) p2color.a = map[j, i, 7];
					}

					if( roadSplat!=null ) {
						rcolor = roadSplat.GetPixel( i, j );
						// Opacity scales the mask, so a road alpha of 0.8 at opacity 0.5 gives a
						// strength of 0.4.
						rcolor.a = rcolor.a*opacity;

						// Each branch multiplies every other layer by (1 - strength) and raises
						// the chosen layer to at least the strength. For example, with r = 0.6, g
						// = 0.4, strength 0.5 and layer 2, r becomes 0.3 and g becomes 0.5.
						if( splatmapLayer==4 ) {
							pcolor.r = pcolor.r*(1f-rcolor.a);
							pcolor.g = pcolor.g*(1f-rcolor.a);
							pcolor.b = pcolor.b*(1f-rcolor.a);

							// For layer 4, the alpha channel is only replaced when the strength is
							// positive and larger. A zero mask leaves it as it is.
							if( rcolor.a>0 && rcolor.a>pcolor.a ) pcolor.a = rcolor.a;

							// For layers 1 to 4, layers 4-7 are only faded when they exist. For
							// layers 5 to 8, the second color is always changed, but it is written
							// back only under the layer-count checks below.
							if( terrain.terrainData.alphamapLayers>4 ) {
								p2color.r = p2color.r*(1f-rcolor.a);
								p2color.g = p2color.g*(1f-rcolor.a);
								p2color.b = p2color.b*(1f-rcolor.a);
								p2color.a = p2color.a*(1f-rcolor.a);
							}
						}else if( splatmapLayer==1 ) {
							if( pcolor.r<rcolor.a ) pcolor.r = rcolor.a;
							pcolor.g = pcolor.g*(1f-rcolor.a);
							pcolor.b = pcolor.b*(1f-rcolor.a);
							pcolor.a = pcolor.a*(1f-rcolor.a);

							if( terrain.terrainData.alphamapLayers>4 ) {
								p2color.r = p2color.r*(1f-rcolor.a);
								p2color.g = p2color.g*(1f-rcolor.a);
								p2color.b = p2color.b*(1f-rcolor.a);
								p2color.a = p2color.a*(1f-rcolor.a);
							}
						}else if( splatmapLayer==2 ) {
							pcolor.r = pcolor.r*(1f-rcolor.a);
							if( pcolor.g<rcolor.a ) pcolor.g = rcolor.a;
							pcolor.b = pcolor.b*(1f-rcolor.a);
							pcolor.a = pcolor.a*(1f-rcolor.a);
			
							if( terrain.terrainData.alphamapLayers>4 ) {
								p2color.r = p2color.r*(1f-rcolor.a);
								p2color.g = p2color.g*(1f-rcolor.a);
								p2color.b = p2color.b*(1f-rcolor.a);
								p2color.a = p2color.a*(1f-rcolor.a);
							}
						}else if( splatmapLayer==3 ) {
							pcolor.r = pcolor.r*(1f-rcolor.a);
							pcolor.g = pcolor.g*(1f-rcolor.a);
							if( pcolor.b<rcolor.a ) pcolor.b = rcolor.a;
							pcolor.a = pcolor.a*(1f-rcolor.a);
					
							if( terrain.terrainData.alphamapLayers>4 ) {
								p2color.r = p2color.r*(1f-rcolor.a);
								p2color.g = p2color.g*(1f-rcolor.a);
								p2color.b = p2color.b*(1f-rcolor.a);
								p2color.a = p2color.a*(1f-rcolor.a);
							}
						}else if( splatmapLayer==5 ) {
							pcolor.r = pcolor.r*(1f-rcolor.a);
							pcolor.g = pcolor.g*(1f-rcolor.a);
							pcolor.b = pcolor.b*(1f-rcolor.a);
							pcolor.a = pcolor.a*(1f-rcolor.a);
			
							if( p2color.r<rcolor.a ) p2color.r = rcolor.a;
							p2color.g = p2color.g*(1f-rcolor.a);
							p2color.b = p2color.b*(1f-rcolor.a);
							p2color.a = p2color.a*(1f-rcolor.a);
						}else if( splatmapLayer==6 ) {
							pcolor.r = pcolor.r*(1f-rcolor.a);
							pcolor.g = pcolor.g*(1f-rcolor.a);
							pcolor.b = pcolor.b*(1f-rcolor.a);
							pcolor.a = pcolor.a*(1f-rcolor.a);
						
							p2color.r = p2color.r*(1f-rcolor.a);
							if( p2color.g<rcolor.a ) p2color.g = rcolor.a;
							p2color.b = p2color.b*(1f-rcolor.a);
							p2color.a = p2color.a*(1f-rcolor.a);
						}else if( splatmapLayer==7 ) {
							pcolor.r = pcolor.r*(1f-rcolor.a);
							pcolor.g = pcolor.g*(1f-rcolor.a);
							pcolor.b = pcolor.b*(1f-rcolor.a);
							pcolor.a = pcolor.a*(1f-rcolor.a);
							
							p2color.r = p2color.r*(1f-rcolor.a);
							p2color.g = p2color.g*(1f-rcolor.a);
							if( p2color.b<rcolor.a ) p2color.b = rcolor.a;
							p2color.a = p2color.a*(1f-rcolor.a);
						}else if( splatmapLayer==8 ) {
							pcolor.r = pcolor.r*(1f-rcolor.a);
							pcolor.g = pcolor.g*(1f-rcolor.a);
							pcolor.b = pcolor.b*(1f-rcolor.a);
							pcolor.a = pcolor.a*(1f-rcolor.a);
						
							p2color.r = p2color.r*(1f-rcolor.a);
							p2color.g = p2color.g*(1f-rcolor.a);
							p2color.b = p2color.b*(1f-rcolor.a);

							if( rcolor.a>0 && rcolor.a>p2color.a ) p2color.a = rcolor.a;
						}
					}

					// Each channel is written only if the terrain has that layer, which keeps
					// indexes inside the alphamap's third dimension.
					if( terrain.terrainData.alphamapLayers>0 ) tmap[j, i, 0] = pcolor.r;
					if( terrain.terrainData.alphamapLayers>1 ) tmap[j, i, 1] = pcolor.g;
					if( terrain.terrainData.alphamapLayers>2 ) tmap[j, i, 2] = pcolor.b;
					if( terrain.terrainData.alphamapLayers>3 ) tmap[j, i, 3] = pcolor.a;
	
					if( terrain.terrainData.alphamapLayers>4 ) tmap[j, i, 4] = p2color.r; 
					if( terrain.terrainData.alphamapLayers>5 ) tmap[j, i, 5] = p2color.g; 
					if( terrain.terrainData.alphamapLayers>6 ) tmap[j, i, 6] = p2color.b;
					if( terrain.terrainData.alphamapLayers>7 ) tmap[j, i, 7] = p2color.a;
				}
			}

			terrain.terrainData.SetAlphamaps( 0, 0, tmap );
			tmap = new float[0,0,0];
			tmap = null;
			if( msg ) Debug.Log( "Terrain splatmap restored" );
		}

		/// <summary>
		/// Rebuilds a float weight array from PNGs named objname_splatMap0.png and
		/// objname_splatMap1.png under the current directory's backup folder. Backslashes are
		/// normalised to forward slashes. It returns null when the terrain has no splat layers or
		/// the first file is missing. Otherwise the third dimension has one entry per terrain
		/// layer, filled from up to two textures.
		/// </summary>
		public static float[,,] GetMap( Terrain terrain, string objname ) {
			string backUpFolder = "";
			string path = Directory.GetCurrentDirectory()+ERFileHandling.backupFolder+"/"+backUpFolder+"/"+objname+"_splatMap";
			if( terrain.terrainData.alphamapLayers==0 )  
				return null;
			Texture2D[] a = new Texture2D[1];
			if( terrain.terrainData.alphamapLayers>4 ) a = new Texture2D[2];
	
			path = path.Replace( "\\", "/" );
			Texture2D roadAlpha = new Texture2D( terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight, TextureFormat.RGBA32, false );
		
			if( File.Exists( path+"0.png" ) ) {
				a[0] = ERFileHandling.LoadTexture2D( path+"0.png", terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight );
			}else {
				return null;
			}

			if( terrain.terrainData.alphamapLayers>4 && File.Exists( path+"1.png" ) ) {
				a[1] = ERFileHandling.LoadTexture2D( path+"1.png", terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight );
			}

			float[,,] tmap = new float[terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight, terrain.terrainData.alphamapLayers];
	
			Color pcolor = new Color();
			Color p2color = new Color();
		
			int iTex = terrain.terrainData.alphamapWidth;
			int jTex = terrain.terrainData.alphamapHeight;

			for( int j=0;j<iTex;j++ ) {
				for( int i = 0; i < jTex; i++ ) {

					p2color = new Color( 0f, 0f, 0f, 0f );
					pcolor = a[0].GetPixel( i, j );
		
					if( terrain.terrainData.alphamapLayers>4 ) {
						if( a[1]!=null ) p2color = a[1].GetPixel( i, j );
					}


					if( terrain.terrainData.alphamapLayers>0 ) tmap[j, i, 0] = pcolor.r;
					if( terrain.terrainData.alphamapLayers>1 ) tmap[j, i, 1] = pcolor.g;
					if( terrain.terrainData.alphamapLayers>2 ) tmap[j, i, 2] = pcolor.b;
					if( terrain.terrainData.alphamapLayers>3 ) tmap[j, i, 3] = pcolor.a;
		
					if( terrain.terrainData.alphamapLayers>4 ) tmap[j, i, 4] = p2color.r; 
					if( terrain.terrainData.alphamapLayers>5 ) tmap[j, i, 5] = p2color.g; 
					if( terrain.terrainData.alphamapLayers>6 ) tmap[j, i, 6] = p2color.b;
					if( terrain.terrainData.alphamapLayers>7 ) tmap[j, i, 7] = p2color.a;
				}
			}

			return tmap;
		}
		#endregion Splatmap handling

		#region Height Data
		/// <summary>
		/// Writes path + "heightdata.backup" as: width, height, then width×height floats in row
		/// order. Row j, column i lands at index j*width+i. Only UnauthorizedAccessException is
		/// caught and logged. Other I/O errors reach the caller.
		/// </summary>
		public static void GetHeightData( Terrain tobject, string path ) {
			bool msg = false;

			path = path+"heightdata.backup";
			TerrainData td = tobject.terrainData;

			int widthBU = td.heightmapWidth;
			int heightBU = td.heightmapHeight;

			float[,] bakmap = td.GetHeights( 0, 0, widthBU, heightBU );
			float[] backUpMap = new float[widthBU*heightBU];

			int brushc = 0;
			for( int j=0;j<heightBU;j++ ) {
				for( int i=0;i<widthBU;i++ ) {
					backUpMap[brushc] = bakmap[j,i];
					brushc++;
				}
			}	

			try {
				BufferedFileWriter bfw = new BufferedFileWriter( path );
				bfw.Write( widthBU );
				bfw.Write( heightBU );
				bfw.Write( backUpMap );
				bfw.Flush();	
				bfw.Close();
			}catch( System.UnauthorizedAccessException ex ) {
				Debug.LogWarning( "You have no write permission for the following back up folder: "+path );
				msg = false;
			}

			backUpMap = null;
			bakmap = null;
			if( msg ) Debug.Log( "Terrain height data saved" );
		}

		/// <summary>
		/// Reads the file written by GetHeightData. It applies the heights only if the stored width
		/// and height equal the terrain's current heightmap size, and otherwise logs an error and
		/// leaves the terrain unchanged.
		/// </summary>
		public static void SetHeightData( Terrain tobject, string path ) {
			bool msg = false;

			path = path+"heightdata.backup";
			if( File.Exists( path ) ) {
				TerrainData td = tobject.terrainData;

				BufferedFileReader bfr = new BufferedFileReader( path );
				int widthBU 	= bfr.ReadInt32();
				int heightBU 	= bfr.ReadInt32();
				float[] backUpMap 		= bfr.ReadFloatArray( widthBU*heightBU );
				bfr.Close();

				if( widthBU!=td.heightmapWidth || heightBU!=td.heightmapHeight ) {
					Debug.LogError( "The size of the stored heightmap data does not match the size of the terrain!" );
				}else {
					float[,] bakmap = td.GetHeights( 0, 0, td.heightmapWidth, td.heightmapHeight );
					for( int j=0;j<td.heightmapHeight;j++ ) {
						for( int i=0;i<td.heightmapWidth;i++ ) {
							// Same row-major layout as the writer, so element j*width+i goes back
							// to row j, column i.
							bakmap[j,i] = backUpMap[j*td.heightmapWidth+i];
						}
					}	
					td.SetHeights( 0, 0, bakmap );
					backUpMap = null;
					bakmap = null;
					if( msg ) Debug.Log( "Terrain height data restored" );
				}

			}else {
				Debug.LogError( "Could not find heightmap data file" );
			}
		}
		#endregion Height Data

		#region get Functions
		/// <summary>
		/// These wrappers run the matching backup or restore with an empty path prefix, so file
		/// names resolve against the current directory.
		/// </summary>
		public static void GetTerrain_old( GameObject object1 ) {
			Terrain tobject = GetTerrainObject( object1 );
			if( tobject!=null ) {
				GetHeightData( tobject, "" );
			}
		}

		public static void SetTerrain( GameObject object1 ) {
			Terrain tobject = GetTerrainObject( object1 );
			if( tobject!=null ) {
				SetHeightData( tobject, "" );
			}
		}

		public static void GetSplatmaps( GameObject object1 ) {
			Terrain tobject = GetTerrainObject( object1 );
			if( tobject!=null ) {
				GetSplatmaps( tobject, "" );
			}
		}

		/// <summary>
		/// Loads the road mask image from a file path through WWW into a texture.
		/// LoadImageIntoTexture takes the image's own size. It then restores the saved splatmaps
		/// from splatpath with that mask blended in. An empty path skips the mask and only restores
		/// the saved weights. The temporary texture is destroyed after either branch.
		/// </summary>
		public static void SetTerrainSplatMap( bool msg, float opacity, int tLayer, string path, Terrain terrain, string splatpath ) { 
			Texture2D roadSplat = new Texture2D( terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight, TextureFormat.RGBA32, false );
		
			if( path.Length!=0 ) {
				WWW splatLoad = new WWW("file://"+path);
				splatLoad.LoadImageIntoTexture(roadSplat);
				RestoreSplatmaps( msg, terrain, splatpath, roadSplat, opacity, tLayer );
			}else RestoreSplatmaps( msg, terrain, splatpath, null, opacity, tLayer );
			GameObject.DestroyImmediate( roadSplat );
		}

		/// <summary>
		/// Writes path + "splatmap.backup" as: layer count, width, height, then three
		/// count-prefixed float arrays. The first array interleaves layers 0-3 per texel, the
		/// second layers 4-7, and the third layers 8-11. Layers past the twelfth are not stored.
		/// Nothing is written for a null terrain.
		/// </summary>
		public static void SaveSplatmapData( Terrain terrain, string path ) {
			string filePath = path+"splatmap.backup";
			if( terrain!=null ) {
				TerrainData td = terrain.terrainData;

				try {

					BufferedFileWriter bfw = new BufferedFileWriter( filePath );

					int layers = td.alphamapLayers;
					bfw.Write( layers );
					bfw.Write( td.alphamapWidth );
					bfw.Write( td.alphamapHeight );
					List<float> layer0 = new List<float>();
					List<float> layer1 = new List<float>();
					List<float> layer2 = new List<float>();

					if( layers>0 ) {
						float[,,] amap = td.GetAlphamaps( 0, 0, td.alphamapWidth, td.alphamapHeight );

						// The outer loop runs over the first alphamap index and the inner one over
						// the second. RestoreSplatmapData walks in the same order, so values line
						// up only while both keep this order.
						for( int i=0;i<td.alphamapWidth;i++ ) {
							for( int j=0;j<td.alphamapHeight;j++ ) {
								if( layers>=1 ) layer0.Add( amap[i,j,0] );
								if( layers>=2 ) layer0.Add( amap[i,j,1] );
								if( layers>=3 ) layer0.Add( amap[i,j,2] );
								if( layers>=4 ) layer0.Add( amap[i,j,3] );
	
								if( layers>=5 ) {
									if( layers>=5 ) layer1.Add( amap[i,j,4] );
									if( layers>=6 ) layer1.Add( amap[i,j,5] );
									if( layers>=7 ) layer1.Add( amap[i,j,6] );
									if( layers>=8 ) layer1.Add( amap[i,j,7] );
								}
		
								if( layers>=9 ) {
									if( layers>=9 ) layer2.Add( amap[i,j,8] );
									if( layers>=10 ) layer2.Add( amap[i,j,9] );
									if( layers>=11 ) layer2.Add( amap[i,j,10] );
									if( layers>=12 ) layer2.Add( amap[i,j,11] );
								}
							}
						}
					}
					// Empty lists still write a count of 0 and an empty array, so the reader can
					// always read three count and array pairs.
					bfw.Write( layer0.Count );
					bfw.Write( layer0.ToArray() );
					bfw.Write( layer1.Count );
					bfw.Write( layer1.ToArray() );
					bfw.Write( layer2.Count );
					bfw.Write( layer2.ToArray() );
					bfw.Flush();	
					bfw.Close();

				}catch( System.UnauthorizedAccessException ex ) {
					Debug.LogWarning( "You have no write permission for the following back up folder: "+filePath );
				}
			}
		}

		/// <summary>
		/// Reads splatmap.backup and applies it only when the stored layer count, width and height
		/// all match the terrain. A mismatch closes the reader and logs an error. Each texel takes
		/// its next values from the three streams, using counters that advance in the same order
		/// the writer appended them. With 6 layers, each texel uses 4 values from layer0 and 2 from
		/// layer1. Layers above the twelfth keep their current weights.
		/// </summary>
		public static void RestoreSplatmapData( Terrain tobject, string path ) {
			bool msg = false;

			path = path+"splatmap.backup";
			if( File.Exists( path ) ) {
				TerrainData td = tobject.terrainData;

				BufferedFileReader bfr = new BufferedFileReader( path );
				int layers = bfr.ReadInt32();
				int width = bfr.ReadInt32();
				int height = bfr.ReadInt32();				
				if( td.alphamapLayers!=layers ) {
					Debug.LogError( "The alphamap layer count backup data does not match the terrains alphamap layer count, terrain: "+tobject.name );
					bfr.Close();
				}else if( td.alphamapWidth!=width || td.alphamapHeight!=height ) {
					Debug.LogError( "The backup alphamap size data does not match the terrains alphamap size, terrain: "+tobject.name );
					bfr.Close();
				}else {
					int arrayCount = bfr.ReadInt32();
					float[] layer0 		= bfr.ReadFloatArray( arrayCount );
					arrayCount = bfr.ReadInt32();
					float[] layer1		= bfr.ReadFloatArray( arrayCount );
					arrayCount = bfr.ReadInt32();
					float[] layer2		= bfr.ReadFloatArray( arrayCount );
					int count0 = 0;
					int count1 = 0;
					int count2 = 0;
					bfr.Close();

					float[,,] amap = td.GetAlphamaps( 0, 0, td.alphamapWidth, td.alphamapHeight );
					for( int i=0;i<td.alphamapWidth;i++ ) {
						for( int j=0;j<td.alphamapHeight;j++ ) {
							if( layers>0 ) {
								if( layers>=1 ) {
									amap[i,j,0] = layer0[count0];
									count0++;
								}
								if( layers>=2 ) {
									amap[i,j,1] = layer0[count0];
									count0++;
								}
								if( layers>=3 ) {
									amap[i,j,2] = layer0[count0];
									count0++;
								}
                                 if( layers >= 4 ) {
									amap[i,j,3] = layer0[count0];
									count0++;
                                 }
							}
							if( layers>4 ) {
								if( layers>=5 ) {
									amap[i,j,4] = layer1[count1];
									count1++;
								}
								if( layers>=6 ) {
									amap[i,j,5] = layer1[count1];
									count1++;
								}
                                 if( layers >= 7 ) {
									amap[i,j,6] = layer1[count1];
									count1++;
                                 }
								if( layers>=8 ) {
									amap[i,j,7] = layer1[count1];
									count1++;
								}
							}
							if( layers>8 ) {
								if( layers>=9 ) {
									amap[i,j,8] = layer2[count2];
									count2++;
								}
								if( layers>=10 ) {
									amap[i,j,9] = layer2[count2];
									count2++;
								}
                                 if( layers >= 11 ) {
									amap[i,j,10] = layer2[count2];
									count2++;
                                 }
								if( layers>=12 ) {
									amap[i,j,11] = layer2[count2];
									count2++;
								}
							}
						}
					}
					td.SetAlphamaps( 0, 0, amap );
					// Flush pushes the changed TerrainData to the terrain so the new weights show
					// up at once.
					tobject.Flush();

					layer0 = null;
					layer1 = null;
					layer2 = null;
					if( msg ) Debug.Log( "Terrain height data restored" );
				}

			}else {
				Debug.LogError( "Could not find splatmap data file" );
			}
		}

		/// <summary>
		/// Saves trees to treeData.backup as one float array with 14 values per tree: position x,
		/// y, z, width and height scale, the four color channels, the four lightmap color channels
		/// and the prototype index. Detail layers go to detailData.backup as prototype count,
		/// resolution squared, then one int array per prototype in row order [y, x]. Each file has
		/// its own try block, so a permission error on the tree file still lets the detail file be
		/// attempted.
		/// </summary>
		public static void GetVegetation( Terrain terrain, string path ) {
			bool msg = false;

			if( terrain!=null ) {
				int count = 0;
				float[] treeBackup = new float[terrain.terrainData.treeInstances.Length*14];
				for( int i=0;i<terrain.terrainData.treeInstances.Length;i++ ) {
					TreeInstance ti = terrain.terrainData.treeInstances[i];
					treeBackup[count]=ti.position.x;
					count++;
					treeBackup[count]=ti.position.y;
					count++;
					treeBackup[count]=ti.position.z;
					count++;
					treeBackup[count]=ti.widthScale;
					count++;
					treeBackup[count]=ti.heightScale;
					count++;
					treeBackup[count]=ti.color.r;
					count++;
					treeBackup[count]=ti.color.g;
					count++;
					treeBackup[count]=ti.color.b;
					count++;
					treeBackup[count]=ti.color.a;
					count++;
					treeBackup[count]=ti.lightmapColor.r;
					count++;
					treeBackup[count]=ti.lightmapColor.g;
					count++;
					treeBackup[count]=ti.lightmapColor.b;
					count++;
					treeBackup[count]=ti.lightmapColor.a;
					count++;
					// The prototype index is stored as a float and rounded back to an int on
					// restore.
					treeBackup[count]=(float)ti.prototypeIndex;
					count++;
				}

				string txt = "Vegetation Data saved";
				try {
					BufferedFileWriter bfw = new BufferedFileWriter( path+"treeData.backup" );
					bfw.Write( treeBackup.Length );
					bfw.Write( treeBackup );
					bfw.Flush();	
					bfw.Close();
				}catch( System.UnauthorizedAccessException ex ) {
					Debug.LogWarning( "You have no write permission for the following back up folder: "+path+"treeData.backup" );
					txt = "";
				}

				// detail prototypes
				int[] detailArray = new int[ terrain.terrainData.detailPrototypes.Length*terrain.terrainData.detailResolution*terrain.terrainData.detailResolution ];	
				try {
					BufferedFileWriter bfw = new BufferedFileWriter( path+"detailData.backup" );
					bfw.Write( terrain.terrainData.detailPrototypes.Length );
					bfw.Write( terrain.terrainData.detailResolution*terrain.terrainData.detailResolution );

					List<int> dList = new List<int>();
					for( int i = 0; i<terrain.terrainData.detailPrototypes.Length; i++ ) {
						int[,] t = terrain.terrainData.GetDetailLayer( 0, 0, terrain.terrainData.detailResolution, terrain.terrainData.detailResolution, i );
						count = 0;
						dList.Clear();
						for( int y = 0; y<terrain.terrainData.detailResolution; y++ ) {
							for( int x = 0; x<terrain.terrainData.detailResolution; x++ ) {
								detailArray[count] = t[y,x];
								dList.Add( t[y,x] );
								count++;
							}
						}
						bfw.Write( dList.ToArray() );
					}
					bfw.Flush();	
					bfw.Close();
				}catch( System.UnauthorizedAccessException ex ) {
					Debug.LogWarning( "You have no write permission for the following back up folder: "+path+"detailData.backup" );
				}
				txt = "";
				if( txt!="" ) Debug.Log( "Vegetation Data saved" );
			}
		}

		/// <summary>
		/// Restores trees and detail layers from the files written by GetVegetation, handling each
		/// file separately. A missing tree file still allows the detail file to be restored, and
		/// the other way round.
		/// </summary>
		public static void SetVegetation( Terrain terrain, string path ) {
			if( terrain!=null ) {
				StreamReader sr = null;

				if( File.Exists( path+"treeData.backup" ) ) {
					BufferedFileReader bfr = new BufferedFileReader( path+"treeData.backup" );
					int lt = bfr.ReadInt32();
					float[] treeBackup 		= bfr.ReadFloatArray( lt );
					bfr.Close();
					// The tree count is the float count divided by the 14-value record size,
					// rounded.
					int maxCount = Mathf.RoundToInt( lt/14f );
					List<TreeInstance> treeBak = new List<TreeInstance>();
					int count = 0;

					for( int i=0;i<maxCount;i++ ) {
						TreeInstance ti = new TreeInstance();
						ti.position = new Vector3( treeBackup[count], treeBackup[count+1], treeBackup[count+2] );
						count+=3;
						ti.widthScale = treeBackup[count];
						count+=1;
						ti.heightScale = treeBackup[count];
						count+=1;
						// Color channels were saved as 0-255 values, so casting to byte recovers
						// them exactly.
						ti.color = new Color32( (byte)treeBackup[count], (byte)treeBackup[count+1], (byte)treeBackup[count+2], (byte)treeBackup[count+3] );
						count+=4;
						ti.lightmapColor = new Color32( (byte)treeBackup[count], (byte)treeBackup[count+1], (byte)treeBackup[count+2], (byte)treeBackup[count+3] );
						count+=4;
						ti.prototypeIndex = Mathf.RoundToInt( treeBackup[count] );
						count+=1;
						treeBak.Add( ti );
					}
					treeBackup	= null;
					// The whole tree array is replaced, so trees placed since the backup are
					// discarded.
					terrain.terrainData.treeInstances = new TreeInstance[treeBak.Count];
					terrain.terrainData.treeInstances = treeBak.ToArray();

				}else {
					Debug.LogError( "Could not find vegetation data file" );
				}
				
				if( File.Exists( path+"detailData.backup" ) ) {
					BufferedFileReader bfr = new BufferedFileReader( path+"detailData.backup" );
					int x = bfr.ReadInt32();
					int y = bfr.ReadInt32();
					int[] details 		= null;
					// This assumes the stored per-layer count equals the current detail resolution
					// squared. Each array fills a resolution×resolution grid in the same row order
					// it was written in, and is applied to prototype i.
					for( int i=0;i<x;i++ ) {
						details = bfr.ReadIntArray( y );
						int[,] tmp = new int[terrain.terrainData.detailResolution,terrain.terrainData.detailResolution];
						int count = 0;
						for( int hy=0;hy<terrain.terrainData.detailResolution;hy++ ) {
							for( int hx=0;hx<terrain.terrainData.detailResolution;hx++ ) {
								tmp[hy,hx] = details[count];
								count++;
							}
						}
						terrain.terrainData.SetDetailLayer( 0, 0, i, tmp );
					}
					details = null;
					bfr.Close();
				}else {
					Debug.LogError( "Could not find vegetation data file" );
				}
				
			}
		}

		public static void StoreRoadVegetation( TreeInstance[] instances, string path ) {
		}

		/// <summary>
		/// Returns null when path + "_treeData.backup" is missing and an empty list otherwise, so
		/// callers must handle both.
		/// </summary>
		public static List<TreeInstance> RestoreRoadTrees( string path ) {
			if( !File.Exists( path+"_treeData.backup" ) ) {
				Debug.LogWarning( "Could not find the tree data backup file "+path+"_treeData.backup. If necessary you may restore the terrain vegetation data through the Restore options in the EasyRoads3Dv3 Menu" );
				return null;
			};
			List<TreeInstance> tis = new List<TreeInstance>();
	
			return tis;
		}

		/// <summary>
		/// Only checks that path + "_detailData.backup" exists, and logs an error if it does not.
		/// </summary>
		public static void RestoreRoadDetail( string path ) {
			if( !File.Exists( path+"_detailData.backup" ) ) {
				Debug.LogError( "Could not find the tree data backup file "+path+"_detailData.backup. You may restore the terrain vegetation data through the Restore options in the EasyRoads3Dv3 Menu" );
			};
		}
		#endregion get Functions

		#region Help Functions
		/// <summary>
		/// Tries an invariant-culture parse. If that fails, commas are replaced with dots and the
		/// value is parsed again, so a number written with a comma as the decimal separator still
		/// reads correctly. A string that fails both attempts throws FormatException from the last
		/// parse.
		/// </summary>
		public static float flParse( string str ) {
			float rt = float.Parse( str, System.Globalization.CultureInfo.InvariantCulture );
			if( float.TryParse( str, System.Globalization.NumberStyles.Float,
                        System.Globalization.NumberFormatInfo.InvariantInfo, out rt) ) {
				return rt;
			}else {
				str = str.Replace(",", ".");
				return float.Parse( str, System.Globalization.CultureInfo.InvariantCulture );
			}
		}

		public static Terrain GetTerrainObject( GameObject object1 ) {
			return null;
		}
		#endregion Help Functions
	}
}
