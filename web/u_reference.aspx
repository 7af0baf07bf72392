<%@ Page Language="C#" ValidateRequest="false" %>
<%@ Import Namespace="Ixlelin.UserPanel" %>
<script runat="server">
	// UID02181A: one request = OnInit, Process, Render
	protected override void Render(HtmlTextWriter writer)
	{
		UID02181AUI action = new UID02181AUI();
		action.OnInit(Context);
		action.Process();
		action.Render(writer);
	}
</script>
