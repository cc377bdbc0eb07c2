/*
 * Supplies the stub's active object through an overridable singleton factory, so a subclass
 * assigned to Instance can supply a different one.
 */
using Ixvera.Proglibs.AO;

namespace Ixvera.Dvcprx.Dmms.PrinterError
{
  public class TestShims 
  {
    public static TestShims Instance = new TestShims();

    public virtual IActiveObject CreateActiveObject() { return ActiveObjectFactory.CreateActiveObject(); }
  }
}
