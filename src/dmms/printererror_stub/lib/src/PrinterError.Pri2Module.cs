/*
 * Pri2Module exposes Module through the generic forwarding base and adds no members.
 */
namespace Ixvera.Dvcprx.Dmms.PrinterError
{
  public class Pri2Module : Ixvera.IFace.Pri2.ForwardingModule<Module> { }
}
