/*
 * Looks up localized strings by name through one ResourceManager, built once by the static
 * constructor over this assembly's resources.
 */
using System.Text;
using System.Resources;
using System.Reflection;
namespace Cad.JalneRel {
  public sealed class ResourceHelper {
    private static ResourceManager resourceMan;
    static ResourceHelper() {
      resourceMan = new ResourceManager( "Cad.JalneRel.Resources.Strings", //资源名称空间
               Assembly.GetExecutingAssembly() ); //获得资源的实际程序集
    }

    public static string GetString( string name ) {
      return resourceMan.GetString( name );
    }

  }
}
