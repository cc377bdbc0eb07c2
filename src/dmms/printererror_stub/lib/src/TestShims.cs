using Ixvera.Proglibs.AO;

namespace Ixvera.Dvcprx.Dmms.PrinterError
{
  public class TestShims 
  {
    public static Ixvera.Dvcprx.Dmms.PrinterError.TestShims Instance = new Ixvera.Dvcprx.Dmms.PrinterError.TestShims();

    public virtual IActiveObject CreateActiveObject() { return ActiveObjectFactory.CreateActiveObject(); }
  }
}
