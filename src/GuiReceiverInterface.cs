/// <summary>
/// Declares no members, so implementing it gives callers nothing to call.
/// </summary>
public interface GuiReceiverInterface {
}
