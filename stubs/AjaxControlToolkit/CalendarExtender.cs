// Stand-in for the AjaxControlToolkit's CalendarExtender (AjaxControlToolkit.dll), which no package
// registry here serves. It is a plain client date picker: a click on the target text box opens the
// browser's date picker, and the picked date is written into the text box in Format.
// Built into src/bin/AjaxControlToolkit.dll by build.sh.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
        /// <summary>
        /// The ID of the text box that receives the picked date.
        /// </summary>
        public string TargetControlID { get; set; }

        /// <summary>
        /// The date format written into the text box; dd, MM and yyyy stand for day, month and year.
        /// </summary>
        public string Format { get; set; }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            WebControl target = (WebControl)NamingContainer.FindControl(TargetControlID);
            target.Attributes["onclick"] = "var picker = document.getElementById('" + ClientID + "');" +
                "picker.style.display = ''; if (picker.showPicker) picker.showPicker();";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Control target = NamingContainer.FindControl(TargetControlID);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "date");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.AddAttribute("onchange", "if (!this.value) return; var ymd = this.value.split('-');" +
                "document.getElementById('" + target.ClientID + "').value = '" + Format +
                "'.replace('yyyy', ymd[0]).replace('MM', ymd[1]).replace('dd', ymd[2]); this.style.display = 'none';");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
