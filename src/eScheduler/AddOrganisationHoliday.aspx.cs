/*
 * Runs a page that lists, adds, edits and deletes company holidays, each tied to a set of service
 * centers, with a year filter and culture-specific labels. Page_Load checks the session flag and
 * reads the date format from a static settings table. On the first request it builds the
 * service-center checkbox list, then the holiday grid, then the year list, in that order.
 * ViewState flags (AddUser, EditUser, SaveUser) decide which centers GetServiceCenters offers, and
 * the Session HolidayID tells SaveHolidays whether to insert or update. Catch blocks log through
 * LogUtility and rethrow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using eInfra.Logging;
using MELNELIN.eService.eScheduler;
using MELNELIN.eInfra.Admin.DAL;
using System.Web.Services;

public partial class eScheduler_AddOrganisationHoliday : BasePage
{
    //variable declaration
    private string strServiceCenter = string.Empty;
    /// <summary>
    /// Used only by gvHolidays_RowEditing, which turns the grid's date text back into the edit
    /// box's display format.
    /// </summary>
    private eService.eScheduler.Helper objHelper = new eService.eScheduler.Helper();
    /// <summary>
    /// Holds the last holiday set loaded by ListofServiceCenter or BindYear; like the other
    /// instance fields it lasts only for the current request.
    /// </summary>
    private DataSet dsHolidayView;
    /// <summary>
    /// Filled from the "DateFormat" setting in Page_Load on every request, before control events
    /// fire. BindGrid, gvHolidays_RowEditing and SaveHolidays format or parse holiday dates with
    /// it.
    /// </summary>
    private string Format;
    /// <summary>
    /// Company key read from Session["CURRENT_COMPANY_ID"]; every OrganisationHolidayBO call is
    /// scoped by it, and it stays empty when the session value is missing.
    /// </summary>
    private string strCompany_ID = string.Empty;
    /// <summary>
    /// Static, so one table is shared by every instance of this page in the application domain. It
    /// is assigned from Application["AppSettings"] on a first (non-postback) load and read again on
    /// each later request.
    /// </summary>
    private static Hashtable htAppSetting = new Hashtable();
    #region Declaration
    /// <summary>
    /// Prefix for the method names written to the log, e.g. "AddOrganisationHoliday.BindGrid".
    /// </summary>
    private string className = "AddOrganisationHoliday";
    private string source = "Web";
    /// <summary>
    /// Shared by most methods, which each overwrite it on entry, so after a nested call it holds
    /// the callee's name rather than the caller's.
    /// </summary>
    private string methodName = string.Empty;
    /// <summary>
    /// Set only when tracing is on for the user; the catch blocks fill it with the username only if
    /// it is still empty, so an exception log entry always carries the user.
    /// </summary>
    string methodInput = string.Empty;
    string currentUser = string.Empty;
    #endregion

    //Page Load Event
    protected void Page_Load(object sender, EventArgs e)
    {
        // Local rather than the shared field, so the nested calls below, which overwrite the
        // field, do not change the name this method logs at its end or on an exception.
        string methodName = className + ".Page_Load";
        try
        {
            #region logging for get current user
            // Tracing needs both the global switch and a per-user check; when either is off, only
            // exceptions are logged.
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            if ((Session["SESSION_IS_ALIVE"] != null) && (Session["SESSION_IS_ALIVE"].ToString().Equals("TRUE")))
            {
                // Read before the first-load branch so that postback event handlers, which run
                // after Page_Load, also use the current company.
                if (Session["CURRENT_COMPANY_ID"] != null)
                    strCompany_ID =
                        Session["CURRENT_COMPANY_ID"].ToString();

                if (!IsPostBack)
                {
                    // Must run before BindGrid: it stores the SERVICE_CENTER data set that
                    // gvHolidays_RowDataBound reads for every row. At this point ddlYear has no
                    // items, so ListofServiceCenter collects centers from holidays of all years.
                    GetServiceCenters();
                    //Application setting
                    if (HttpContext.Current.Application["AppSettings"] == null)
                    {
                        // Settings are fetched once and cached in Application state; later
                        // requests and other users reuse the cached table.
                        ApplicationSettings appSettings = new ApplicationSettings();
                        HttpContext.Current.Application["AppSettings"] = appSettings.GetApplicationSettings();
                    }
                    // The static field is assigned here and, being shared, stays available to
                    // postbacks of any later page instance.
                    htAppSetting = (Hashtable)HttpContext.Current.Application["AppSettings"];
                    
                    // A missing "DateFormat" entry makes ToString throw a NullReferenceException,
                    // which the catch below logs and rethrows.
                    Format = htAppSetting["DateFormat"].ToString();
                    if (Session["CURRENT_COMPANY_ID"] != null)
                        strCompany_ID =
                            Session["CURRENT_COMPANY_ID"].ToString();
                    // BindGrid runs while ddlYear is still empty, so its year filter is skipped
                    // and every holiday shows; BindYear then fills the list with "All" selected,
                    // which matches that view.
                    BindGrid();
                    BindYear();

                    User.IsInRole("canView");
                    // The canView result above is not used; only canSchedule and Admin feed the
                    // check below.
                    bool bRights = User.IsInRole("canSchedule");
                    bool adminVRights = User.IsInRole("Admin");
                    string Loggeduser = Session["LOGGEDIN_USER"].ToString();
                    // Users who are not Admin, not the "msa" login and lack canSchedule lose the
                    // Add button and grid columns 3 and 4 (Edit and Delete).
                    // Session["LOGGEDIN_USER"] must be set, or ToString throws.
                    if (!adminVRights && !(Loggeduser == "msa") && !bRights)
                    {
                        btnAddTop.Visible = false;
                        gvHolidays.Columns[3].Visible = false;
                        gvHolidays.Columns[4].Visible = false;
                    }
                }
                // Runs on postbacks too, so Format is set before any click or grid handler parses
                // a date; on postbacks it reads the static table filled by an earlier first load.
                Format = htAppSetting["DateFormat"].ToString();
                CalendarExtender11.Format = Format;

                // The date box is rendered read-only, so its value is set through
                // CalendarExtender11 and the later text is always in Format.
                txtHolidayDate.Attributes.Add("readonly", "readonly");
                // Repeated on every request because the client validation script embeds the
                // current checkbox item count.
                BindCheckBoxes();
                ApplyCultureSpecificNames();
                txtHolidayDate.Attributes.Add("readOnly", "readOnly");
                // Runs after the role check above. A matching access-rights entry can therefore
                // show or hide the Add button and the Edit and Delete columns again, and it wins
                // on every request.
                CheckAccessRights();

                // On the first load, when GetCulture equals the _jaJP_ resource value the page
                // culture becomes the _ja_ value; _frCA_ maps to _fr_ and _esMX_ to _es_ the same
                // way, and any other culture is left as it is.
                if (!IsPostBack)
                {
                    //Bug Fix for calender extender on load based on the current culture
                    if (GetCulture() == GetGlobalResourceObject("_Default", "_jaJP_") as string)
                    {
                        this.CalendarExtender11.Page.Culture = GetGlobalResourceObject("_Default", "_ja_") as string;
                    }
                    else if (GetCulture() == GetGlobalResourceObject("_Default", "_frCA_") as string)
                    {
                        this.CalendarExtender11.Page.Culture = GetGlobalResourceObject("_Default", "_fr_") as string;
                    }
                    else if (GetCulture() == GetGlobalResourceObject("_Default", "_esMX_") as string)
                    {
                        this.CalendarExtender11.Page.Culture = GetGlobalResourceObject("_Default", "_es_") as string;
                    }
                }
                #region logging Method end
                if (isLoggingEnabled_User)
                {
                    LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
                }
                #endregion
            }
            else
            {
                // With no session, or a flag other than "TRUE", nothing is bound; a startup script
                // calls the client function CloseAdminPopupAfterSessionTimeout instead.
                System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "Timeout", "CloseAdminPopupAfterSessionTimeout();", true);
            }
        }
        catch (Exception ex)
        {
            #region generic catch
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                // When tracing was off, methodInput may still be empty, so it is built here to
                // keep the username in the exception entry.
                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);
            }
            // A bare throw keeps the original stack trace after logging, so the page's normal
            // error handling still sees the exception.
            throw;
            //End
            #endregion
        }
    }

    /// <summary>
    /// Rebinds only the grid for the newly chosen year; the checkbox list and the cached
    /// holiday-derived center list are left as they were.
    /// </summary>
    protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            methodName = className + ".ddlYear_SelectedIndexChanged";
            #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            if (Session["CURRENT_COMPANY_ID"] != null)
                strCompany_ID =
                    Session["CURRENT_COMPANY_ID"].ToString();
            // BindGrid reads ddlYear.SelectedItem itself, so the new selection filters the rows;
            // "0" (All) shows every year.
            BindGrid();
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        catch (Exception ex)
        {
            #region generic catch
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
            #endregion
        }
    }

    /// <summary>
    /// Load handler for a label passed as sender; it fills in the localized please-wait text each
    /// time the label loads.
    /// </summary>
    protected void lblLoading_Load(object sender, EventArgs e)
    {
        try
        {
            methodName = className + ".lblLoading_Load";
            #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            Label lblLoading = (Label)sender;
            // The sender must be a Label; attached to any other control, the cast throws
            // InvalidCastException and is logged.
            lblLoading.Text = GetGlobalResourceObject("_Default", "_PleaseWait_").ToString();
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        catch (Exception ex)
        {
            #region generic catch
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
            #endregion
        }
    }

    /// <summary>
    /// Rebuilds chkServiceCenter from the service-center IDs that fit the current mode, and stores
    /// the fetched data set in ViewState["SERVICE_CENTER"], which gvHolidays_RowDataBound and the
    /// item count used by BindCheckBoxes depend on.
    /// </summary>
    public void GetServiceCenters()
    {
        string methodName = className + ".GetServiceCenters";
        try
        {
            #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            chkServiceCenter.Items.Clear();
            // Concatenating with "" turns a missing company value into an empty string instead of
            // throwing.
            string strLoginComp =
             "" + Session["CURRENT_COMPANY_ID"];
           
            DataSet dsServices = null;
            // The holiday-derived ID list is recomputed when none is cached or after a save set
            // SaveUser; once SaveUser is true it stays true in ViewState, so every later call
            // recomputes.
            if (ViewState["allServiceCentreListbyholidays"] == null || (ViewState["SaveUser"] != null && (bool)ViewState["SaveUser"]))
            {
                ListofServiceCenter();
            }
            MELNELIN.eService.eScheduler.ServiceOrderSegmentManager serviceOrderSegmentManager = new MELNELIN.eService.eScheduler.ServiceOrderSegmentManager();
            // Add mode offers the centers in Session["userAllSCList"]; Edit mode offers those
            // joined by a comma with the centers already used by holidays; otherwise only the
            // holiday-derived list is used. With no flag and no cached list, dsServices stays null
            // and the list stays empty.
            if (ViewState["AddUser"] != null && (bool)ViewState["AddUser"])
            {
                dsServices = serviceOrderSegmentManager.GetAllBranchNamesForUser(strLoginComp, Session["userAllSCList"].ToString());
            }
            else if (ViewState["EditUser"] != null && (bool)ViewState["EditUser"])
            {
                // The two lists are joined with a single comma. The centers on existing holidays
                // and the user's own centers therefore come back in one call.
                dsServices = serviceOrderSegmentManager.GetAllBranchNamesForUser(strLoginComp, ViewState["allServiceCentreListbyholidays"] + "," + Session["userAllSCList"].ToString());
            }
            else if (ViewState["allServiceCentreListbyholidays"] != null && (string)ViewState["allServiceCentreListbyholidays"] != string.Empty)
            {
                dsServices = serviceOrderSegmentManager.GetAllBranchNamesForUser(strLoginComp, (string)ViewState["allServiceCentreListbyholidays"]);
            }
          
            if (dsServices != null && dsServices.Tables[0] != null)
            {
                if (dsServices.Tables[0].Rows.Count>0)
                {
                    int rowCounter = dsServices.Tables[0].Rows.Count;
                    // Stored only when rows came back; with an empty result the data set from an
                    // earlier request stays in ViewState.
                    ViewState["SERVICE_CENTER"] = dsServices;
                    if (chkServiceCenter.Items.Count == 0)
                    {
                        DataSet dsHolidayViewList = (DataSet)(ViewState["dsHolidayView"]);
                        // Item 0 is always "Select All" with value "0". SaveHolidays skips index
                        // 0, and gvHolidays_RowEditing treats Items.Count - 1 as the number of
                        // real centers.
                        chkServiceCenter.Items.Add(new ListItem(GetGlobalResourceObject("_Default", "_SelectAll_") as string, "0"));
                        // Both client handlers get the list's ClientID: item 0 toggles every box,
                        // and each other item calls supportCheckAll to keep Select All in step.
                        chkServiceCenter.Items[0].Attributes.Add("onClick", "CheckUncheckAll('" + chkServiceCenter.ClientID + "')");
                        for (int counter = 0; counter < rowCounter; counter++)
                        {
                            string strServiceCenterDesc = dsServices.Tables[0].Rows[counter]["ServiceCenterDesc"].ToString();
                            string strServiceCenterID = dsServices.Tables[0].Rows[counter]["ServiceCenterID"].ToString();
                            if (strServiceCenterDesc != null)
                            {
                                chkServiceCenter.Items.Add(new ListItem(strServiceCenterDesc, strServiceCenterID));
                                // Offset by one because Select All sits at index 0; e.g. the third
                                // row (counter 2) becomes item 3.
                                chkServiceCenter.Items[counter + 1].Attributes.Add("onClick", "supportCheckAll('" + chkServiceCenter.ClientID + "')");
                            }
                        }
                    }
                    else
                    {
                        #region Bug Fix#38675 - The number of items in the service center is not refreshed
                        /*Rebinds the click events on the existing checkbox list items,
                         since their attributes are cleared when the data source changes*/
                        chkServiceCenter.Items[0].Attributes.Add("onClick", "CheckUncheckAll('" + chkServiceCenter.ClientID + "')");
                        for (int counter = 1; counter <= rowCounter; counter++)
                        {
                            chkServiceCenter.Items[counter].Attributes.Add("onClick", "supportCheckAll('" + chkServiceCenter.ClientID + "')");
                        }
                        #endregion
                    }
                }
            }
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        catch (Exception ex)
        {
            #region generic catch
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
            #endregion
        }
    }

    /// <summary>
    /// Wires both save buttons to the client function IsServiceCenterSelected. It gets the list's
    /// ClientID, its item count including Select All, and the localized message with single quotes
    /// escaped. A false return cancels the click's postback, so it must run after the list is
    /// rebuilt for the count to match.
    /// </summary>
    public void BindCheckBoxes()
    {
        try
        {
            methodName = className + ".BindCheckBoxes";
            #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            btnSaveHoliday.Attributes.Add("onClick", "return IsServiceCenterSelected('"
                + chkServiceCenter.ClientID + "','"
                 + chkServiceCenter.Items.Count + "','"
                + (GetGlobalResourceObject("_Default", "_ServiceCenterSelection_").ToString()).Replace("'", "\\'") + "');");

            btnSaveAndAddTop.Attributes.Add("onClick", "return IsServiceCenterSelected('"
                + chkServiceCenter.ClientID + "','"
                 + chkServiceCenter.Items.Count + "','"
                  + (GetGlobalResourceObject("_Default", "_ServiceCenterSelection_").ToString()).Replace("'", "\\'") + "');");
        
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        catch (Exception ex)
        {
            #region generic catch
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
            #endregion
        }
    }

    protected void gvHolidays_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        #region generic catch
        try
        #endregion
        {
            #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //End
            #endregion

            DataSet dsServiceCenter = (DataSet)ViewState["SERVICE_CENTER"];        
            // Data rows only: the ServiceCenter label holds comma-separated IDs that are replaced
            // by descriptions from ViewState["SERVICE_CENTER"]. If that data set was never stored,
            // the Tables access throws and is logged.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {                
                string strsc = string.Empty;
                // Example: label "3, 5" with SERVICE_CENTER rows 3 → "North" and 5 → "South"
                // builds "North|South|", trimmed to "North|South" below; IDs are compared after
                // trimming.
                string strServicecenter = ((Label)(e.Row.FindControl("lblServiceCenter"))).Text;
                string[] strarr = strServicecenter.Split(',');
                for (int i = 0; i < strarr.Length; i++)
                {
                    for (int j = 0; j < dsServiceCenter.Tables[0].Rows.Count; j++)
                    {
                        if (strarr[i].Trim() == dsServiceCenter.Tables[0].Rows[j]["ServiceCenterID"].ToString().Trim())
                        {
                            strsc = strsc + dsServiceCenter.Tables[0].Rows[j]["ServiceCenterDesc"].ToString().Trim() + '|';
                            // Every matched ID of every bound row is appended with '|'. Nothing
                            // here clears the hidden field, so its value keeps growing over
                            // bindings while it is posted back.
                            hdnServiceCenterCode.Value = hdnServiceCenterCode.Value + dsServiceCenter.Tables[0].Rows[j]["ServiceCenterID"].ToString().Trim() + '|';
                        }
                    }
                }
                // The '|' separator is what gvHolidays_RowEditing splits on to tick the matching
                // checkboxes.
                if (strsc != "")
                {
                    ((Label)(e.Row.FindControl("lblServiceCenter"))).Text = strsc.TrimEnd('|');
                }
                // A row whose IDs match none of the offered centers is hidden, not removed, so it
                // still occupies a slot on its grid page.
                if (strsc == "")
                {
                    e.Row.Visible = false;
                }
                #region Multilanguage Support
                // Cells 3 and 4 must hold a LinkButton as their second control (index 1). Edit
                // gets localized text, and Delete gets a client confirm through DeleteHoliday with
                // the message's single quotes escaped.
                LinkButton lb = (LinkButton)e.Row.Cells[3].Controls[1];
                lb.Text = GetGlobalResourceObject("_Default", "_Edit_") as string;

                lb = (LinkButton)e.Row.Cells[4].Controls[1];
                lb.Text = GetGlobalResourceObject("_Default", "_Delete_") as string;
                lb.Attributes.Add("onClick", "return DeleteHoliday('"
                + (GetGlobalResourceObject("_Default", "_DeleteHoliday_").ToString()).Replace("'", "\\'") + "');");
                #endregion
            }

            // Names are indexed by cell position, so the header may have at most five cells. Cells
            // holding a control (a sort link) get the text on the link, others on the cell itself.
            string[] resourcenames = new string[] { "_HolidayName_", "_HolidayDate_", "_ServiceCenter_", "_Edit_", "_Delete_" };
            if (e.Row.RowType == DataControlRowType.Header)
            {
                for (int counter = 0; counter < e.Row.Cells.Count; counter++)
                {
                    if (e.Row.Cells[counter].Controls.Count > 0)
                    {
                        LinkButton headerlink = (LinkButton)e.Row.Cells[counter].Controls[0];
                        headerlink.Text = GetGlobalResourceObject("_Default", resourcenames[counter]) as string;
                    }
                    else
                        e.Row.Cells[counter].Text = GetGlobalResourceObject("_Default", resourcenames[counter]) as string;


                }

            }
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {
                methodName = className + ".gvHolidays_RowDataBound";
                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }

    /// <summary>
    /// Switches to Edit mode: rebuilds the checkbox list from holiday and user centers, hides the
    /// grid and fills the form from the chosen row. The row's HolidayID is kept in Session for
    /// SaveHolidays.
    /// </summary>
    protected void gvHolidays_RowEditing(object sender, GridViewEditEventArgs e)
    {
        #region generic catch
        try
        #endregion
        {
            #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //End
            #endregion

            ViewState["EditUser"] = true;
            GetServiceCenters();
            BindCheckBoxes();
            // Select All starts cleared and is set again below only when the holiday covers every
            // offered center.
            chkServiceCenter.Items[0].Selected = false;
            lblMessage.Text = string.Empty;
            trGrid.Visible = false;
            trAdd.Visible = false;
            trButtons.Visible = true;
            trAddHolidays.Visible = true;
            btnSaveAndAddTop.Visible = false;
            int rowIndex = e.NewEditIndex;
            txtHolidayName.Text = (((Label)(gvHolidays.Rows[rowIndex].Cells[1].FindControl("lblHolidayName"))).Text);
            string date = ((Label)(gvHolidays.Rows[rowIndex].Cells[3].FindControl("lblHolidayDate"))).Text;
            // The grid text is parsed with Format, then written back through
            // objHelper.ToString(Format, false) for the edit box. Text not in Format throws
            // FormatException. Format is already set because Page_Load runs before this handler.
            txtHolidayDate.Text = DateTime.ParseExact(date, Format, null).ToString(objHelper.ToString(Format, false));
            string servicecentre = (((Label)(gvHolidays.Rows[rowIndex].Cells[4].FindControl("lblServiceCenter"))).Text);
            string holidayid = (((Label)(gvHolidays.Rows[rowIndex].Cells[0].FindControl("lblHolidayID"))).Text);
            // A non-zero HolidayID makes the next SaveHolidays call an update; Cancel and a
            // successful save set it back to null.
            Session["HolidayID"] = holidayid;

            // The label now holds descriptions joined with '|' by gvHolidays_RowDataBound.
            // Matching below is therefore by item text, ignoring case, with only the item side
            // trimmed.
            string[] arrservicecenters = servicecentre.Split('|');
            for (int arr = 0; arr < arrservicecenters.Length; arr++)
            {
                // Example: four descriptions and five items (Select All plus four centers) tick
                // Select All. The test gives the same answer on every pass of the loop.
                if (arrservicecenters.Length == chkServiceCenter.Items.Count - 1)
                {
                    chkServiceCenter.Items[0].Selected = true;
                }
                for (int chkcounter = 0; chkcounter < chkServiceCenter.Items.Count; chkcounter++)
                {
                   // An item is enabled when the Session list exists and contains its value
                   // wrapped in single quotes, e.g. value 7 matches "'7'". Select All (index 0) is
                   // enabled whenever the list exists. Without the Session list every item is
                   // disabled, though items ticked below still show as selected.
                   if(Session["userAllSCList"]!=null && (chkcounter == 0 || Session["userAllSCList"].ToString().Contains("'" + chkServiceCenter.Items[chkcounter].Value.Trim() + "'")))
                   {
                       chkServiceCenter.Items[chkcounter].Enabled = true;
                   }
                   else
                   {
                       chkServiceCenter.Items[chkcounter].Enabled = false; 
                   }
                    if (arrservicecenters[arr].ToLower() == chkServiceCenter.Items[chkcounter].Text.Trim().ToLower())
                    {
                        chkServiceCenter.Items[chkcounter].Selected = true;
                    }


                    
                }
            }

            OrganisationHolidayBO organisationHolidayBO = new OrganisationHolidayBO();
            // The selected year is converted to a number; with All selected, "0" is passed. The
            // result only decides whether ddlSelectedValue keeps the current year.
            DataSet dsOrganisationHolidays = organisationHolidayBO.GetOrganisationHolidays(strCompany_ID, Convert.ToInt32(ddlYear.SelectedValue), "");

            if (dsOrganisationHolidays.Tables[0].Rows.Count != 0)
            {
                ViewState["ddlSelectedValue"] = ddlYear.SelectedValue;
            }
            else
            {
                ViewState["ddlSelectedValue"] = null;
            }
        }
        #region generic catch

        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {
                methodName = className + ".gvHolidays_RowEditing";
                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }

    /// <summary>
    /// Moves the grid to the requested page and rebinds it; BindGrid keeps the current year filter.
    /// </summary>
    protected void gvHolidays_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        #region generic catch
        try
        #endregion
        {
            #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //End
            #endregion

            gvHolidays.PageIndex = e.NewPageIndex;
            BindGrid();
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {
                methodName = className + ".gvHolidays_PageIndexChanging";
                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }



    /// <summary>
    /// Deletes the holiday in the chosen row. It then keeps the year selection only if that year
    /// still has holidays, and rebuilds the year list and the grid.
    /// </summary>
    protected void gvHolidays_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        
        // These lines run before the try, so a missing row or a non-numeric ID throws without an
        // exception log entry.
        GridViewRow row = gvHolidays.Rows[e.RowIndex];
        Label lblholidayid = (Label)row.FindControl("lblHolidayID");
        int holidayid =Convert.ToInt32 (lblholidayid.Text);
        OrganisationHolidayBO organisationHolidayBO = new OrganisationHolidayBO();
        try
        {
            #region generic catch
            try
           #endregion
            {
                #region logging for get current user
                currentUser = Convert.ToString(Session["CURRENT_USER"]);
                //End
                #endregion

                organisationHolidayBO.DeleteHoliday(strCompany_ID, holidayid);
                OrganisationHolidayBO organisationHolidayBOrecord = new OrganisationHolidayBO();
                // A fresh query for the selected year tells whether the deleted holiday was the
                // last one in it.
                DataSet dsOrganisationHolidays = organisationHolidayBOrecord.GetOrganisationHolidays(strCompany_ID, Convert.ToInt32(ddlYear.SelectedValue), "");
                if (dsOrganisationHolidays.Tables[0].Rows.Count != 0)
                {
                    // BindYear reselects this year; null makes it fall back to All, so the list is
                    // not asked to select a year that has dropped out of it.
                    ViewState["SelectedYear"] = ddlYear.SelectedValue;
                }
                else
                {
                    ViewState["SelectedYear"] = null;
                }

                // BindYear first, because BindGrid filters by ddlYear's selection and needs the
                // rebuilt list.
                BindYear();
                BindGrid();
                
             }
            #region generic catch
            catch (Exception ex)
            {
                //logging Start
                if (LogUtility.EnableExceptionLog == true)
                {
                    methodName = className + ".gvHolidays_RowDeleting";
                    if (methodInput == string.Empty)
                    {
                        methodInput = "Parameters - " + "Username:" + currentUser +
                            Environment.NewLine;

                    }
                    string exceptionDetails = LogUtility.GetSerializedData(ex);
                    LogUtility.AddLogDetails(
                               Convert.ToString(currentUser),
                               methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                      Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

                }
                throw;
                //End
            }
           #endregion
        }
        finally
        {
            organisationHolidayBO = null;
        }

    }



    /// <summary>
    /// Saves only when the server validators pass (holiday name and date required); with invalid
    /// input the form stays open and nothing is stored.
    /// </summary>
    protected void btnSaveHoliday_Click(object sender, EventArgs e)
    {
        try
        {
            methodName = className + ".btnSaveHoliday_Click";
        #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            if (Page.IsValid == false)
                return;
            // Clears any earlier result message so only this save's outcome shows.
            lblMessage.Text = string.Empty;
            SaveHolidays();
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch      
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }



    /// <summary>
    /// Leaves Add or Edit mode: with both flags false, GetServiceCenters falls back to the
    /// holiday-derived list, the form is emptied and the grid returns. Clearing HolidayID makes the
    /// next save an insert.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        #region generic catch
        try
        #endregion
        {
            methodName = className + ".btnCancel_Click";
           #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            ViewState["AddUser"] = false;
            // Set before GetServiceCenters so the rebuilt list no longer includes the user's extra
            // centers.
            ViewState["EditUser"] = false;
            GetServiceCenters();
            txtHolidayName.Text = "";
            txtHolidayDate.Text = "";
            trAddHolidays.Visible = false;
            trButtons.Visible = false;
            ClearCheckboxes();
            trAdd.Visible = true;
            trGrid.Visible = true;
            lblMessage.Text = string.Empty;
            Session["HolidayID"] = null;
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }

        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }

    /// <summary>
    /// Saves the current form, then reopens an empty form in Add mode. If SaveHolidays stopped at
    /// the "holiday exists" message, the steps below still run and the form stays open.
    /// </summary>
    protected void btnSaveAndAddTop_Click(object sender, EventArgs e)
    {
        #region generic catch
        try
        #endregion
        {
            methodName = className + ".btnSaveAndAddTop_Click";
          #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            if (Page.IsValid == false)
                return;
            SaveHolidays();
            // A successful SaveHolidays sets AddUser back to false; it is set true again so the
            // rebuilt list offers the user's centers.
            ViewState["AddUser"] = true;
            GetServiceCenters();
            BindCheckBoxes();
            trGrid.Visible = false;
            trButtons.Visible = true;
            trAddHolidays.Visible = true;
            trAdd.Visible = false;
            // Select All is cleared on the freshly built list so the next holiday starts with no
            // centers ticked.
            chkServiceCenter.Items[0].Selected = false;
            // Always true inside a click handler, so the same culture mapping as on the first load
            // is applied to CalendarExtender11 here.
            if (IsPostBack)
            {
                //Bug Fix for calender extender on load based on the current culture
                if (GetCulture() == GetGlobalResourceObject("_Default", "_jaJP_") as string)
                {
                    this.CalendarExtender11.Page.Culture = GetGlobalResourceObject("_Default", "_ja_") as string;
                }
                else if (GetCulture() == GetGlobalResourceObject("_Default", "_frCA_") as string)
                {
                    this.CalendarExtender11.Page.Culture = GetGlobalResourceObject("_Default", "_fr_") as string;
                }
                else if (GetCulture() == GetGlobalResourceObject("_Default", "_esMX_") as string)
                {
                    this.CalendarExtender11.Page.Culture = GetGlobalResourceObject("_Default", "_es_") as string;
                }
            }
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }

    protected void btnAddUser_Click(object sender, EventArgs e)
    {
        #region generic catch
        try
        #endregion
        {
            methodName = className + ".btnAddUser_Click";
         #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            // Set before GetServiceCenters so the list is built from Session["userAllSCList"]. It
            // stays true until Cancel or a successful save resets it.
            ViewState["AddUser"] = true;
            //End
            #endregion

            GetServiceCenters();
            BindCheckBoxes();
            chkServiceCenter.Items[0].Selected = false;
            // Save-and-add is shown only in Add mode; gvHolidays_RowEditing hides it while
            // editing.
            btnSaveAndAddTop.Visible = true;
            lblMessage.Text = string.Empty;
            trAddHolidays.Visible = true;
            trButtons.Visible = true;
            trAdd.Visible = false;
            trGrid.Visible = false;
            ClearCheckboxes();
            if (IsPostBack)
            {
                //Bug Fix for calender extender on load based on the current culture
                if (GetCulture() == GetGlobalResourceObject("_Default", "_jaJP_") as string)
                {
                    this.CalendarExtender11.Page.Culture = GetGlobalResourceObject("_Default", "_ja_") as string;
                }
                else if (GetCulture() == GetGlobalResourceObject("_Default", "_frCA_") as string)
                {
                    this.CalendarExtender11.Page.Culture = GetGlobalResourceObject("_Default", "_fr_") as string;
                }
                else if (GetCulture() == GetGlobalResourceObject("_Default", "_esMX_") as string)
                {
                    this.CalendarExtender11.Page.Culture = GetGlobalResourceObject("_Default", "_es_") as string;
                }
            }
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }

    /// <summary>
    /// Loads all holidays of the company, narrows them to the selected year, adds a display date
    /// column in Format and binds the grid. The result is also kept in ViewState["dsHolidayView"].
    /// </summary>
    protected void BindGrid()
    {
        #region generic catch
        try
        #endregion
        {
            methodName = className + ".BindGrid";
        #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            OrganisationHolidayBO organisationHolidayBO = new OrganisationHolidayBO();
            // The query is not year-limited; the year filter is applied to the loaded rows below.
            DataSet dsView = organisationHolidayBO.GetOrganisationHolidays(strCompany_ID);
            if (dsView != null && dsView.Tables.Count > 0 && dsView.Tables[0].Rows.Count > 0)
            {

                #region batabase performance
                // With a specific year selected, rows whose HolidayYear equals that text are
                // copied into a new single-table data set. If none match, the full set is kept.
                // "0" (All) or an empty year list skips the filter.
                if (ddlYear.SelectedItem != null && ddlYear.SelectedItem.Value != "0")
                {
                    DataRow[] dr = dsView.Tables[0].Select("HolidayYear ='" + ddlYear.SelectedItem.Value + "'");
                    if (dr.Length > 0)
                    {
                        DataTable dt = dr.CopyToDataTable();
                        dsView = new DataSet();
                        dsView.Tables.Add(dt);
                    }
                }
                DataTable dtLocalHolidays = dsView.Tables[0];
                // Added only when rows exist; each cell gets the date as text, with the time part
                // dropped.
                dtLocalHolidays.Columns.Add("OrgHolidayDate", typeof(string));
                for (int index = 0; index < dtLocalHolidays.Rows.Count; index++)
                {
                    // Stored dates are converted to the user's local time first, the reverse of
                    // the UserTimeZone.ToUniversalTime call in SaveHolidays.
                    DateTime holidayDate = UserTimeZone.ToLocalTime(Convert.ToDateTime(dtLocalHolidays.Rows[index]["HolidayDate"]));
                    string holidayDateWOTimeStamp = "";

                    // Day and month are padded to two digits by hand: day 5 and month 3 give
                    // "05/03/" then the year under dd/MM/yyyy, "03/05/" then the year under
                    // MM/dd/yyyy, and the year then "/03/05" under yyyy/MM/dd. Any other Format
                    // leaves the cell empty.
                    if (Format == "dd/MM/yyyy")
                    {
                        holidayDateWOTimeStamp = ((holidayDate.Day.ToString().Length == 1) ? "0" + holidayDate.Day.ToString() : holidayDate.Day.ToString()) + "/" +
                                                      ((holidayDate.Month.ToString().Length == 1) ? "0" + holidayDate.Month.ToString() : holidayDate.Month.ToString()) +
                                                              "/" + holidayDate.Year;

                    }
                    else if (Format == "MM/dd/yyyy")
                    {
                        holidayDateWOTimeStamp = ((holidayDate.Month.ToString().Length == 1) ? "0" + holidayDate.Month.ToString() : holidayDate.Month.ToString()) + "/" +
                                                       ((holidayDate.Day.ToString().Length == 1) ? "0" +  holidayDate.Day.ToString() : holidayDate.Day.ToString()) +
                                                                "/" + holidayDate.Year;

                    }
                    else if (Format == "yyyy/MM/dd")
                    {
                        holidayDateWOTimeStamp =  holidayDate.Year + "/" + 
                                                      ((holidayDate.Month.ToString().Length == 1) ? "0" + holidayDate.Month.ToString() : holidayDate.Month.ToString()) +
                                                              "/" + ((holidayDate.Day.ToString().Length == 1) ? "0" + holidayDate.Day.ToString() : holidayDate.Day.ToString());
                    }

                    dtLocalHolidays.Rows[index]["OrgHolidayDate"] = holidayDateWOTimeStamp;
                }
                #endregion
            }
            // Stored and bound even when empty; the GridView binds the data set's first table.
            ViewState["dsHolidayView"] = dsView;
            gvHolidays.DataSource = dsView;
            gvHolidays.DataBind();
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;
                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                            Convert.ToString(currentUser),
                            methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                    Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);
            }
            throw;
            //End
        }
        #endregion
    }

    //created to get all the service center from holiday table.
    protected void ListofServiceCenter()
    {
        #region generic catch
        // Builds a quoted, comma-separated list of every service-center ID used by the holidays of
        // the selected year, or of all years, and caches it in
        // ViewState["allServiceCentreListbyholidays"] for GetServiceCenters.
        try
        #endregion
        {
            #region logging for get current user
            methodName = className + ".ListofServiceCenter";
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            OrganisationHolidayBO organisationHolidayBO = new OrganisationHolidayBO();

            #region batabase performance
            // No selected item (an empty year list) or "0" (All) reads every year; otherwise only
            // the chosen year is read.
            if (ddlYear.SelectedItem != null)
            {
                if (ddlYear.SelectedItem.Value == "0")
                {
                    dsHolidayView = organisationHolidayBO.GetOrganisationHolidays(strCompany_ID);
                }
                else
                {
                    dsHolidayView = organisationHolidayBO.GetOrganisationHolidays(strCompany_ID, Convert.ToInt32(ddlYear.SelectedItem.Value), "");
                }
            }
            else
            {
                dsHolidayView = organisationHolidayBO.GetOrganisationHolidays(strCompany_ID);
            }
            string strAvailSc = string.Empty;
            
            // Each holiday's ServiceCenter cell is a comma-separated ID list, and each trimmed ID
            // is added once in single quotes. Rows "1, 2" and "2,3" give "'1','2','3',". The
            // quotes keep ID 1 from matching inside "'11'".
            for (int counter = 0; counter < dsHolidayView.Tables[0].Rows.Count; counter++)
            {
                string strscvalue = dsHolidayView.Tables[0].Rows[counter]["ServiceCenter"].ToString();
                string[] strscvalues = strscvalue.Split(',');
                foreach (string strsc in strscvalues)
                {
                    if (!strAvailSc.Contains("'" + strsc.Trim() + "'"))
                        strAvailSc = strAvailSc + "'" + strsc.Trim() + "',";

                }
 
            }


          // The trailing comma is removed before caching. With no holidays the string stays empty
          // and any earlier cached list is kept.
          if (strAvailSc != null && strAvailSc != string.Empty && strAvailSc.Length > 0)
            {
                ViewState["allServiceCentreListbyholidays"] = strAvailSc.Remove(strAvailSc.Length - 1);
            }
            #endregion
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {
                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;
                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                            Convert.ToString(currentUser),
                            methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                    Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);
            }
            throw;
            //End
        }
        #endregion
    }

    /// <summary>
    /// Fills ddlYear with the distinct years of the company's holidays in ascending order, inserts
    /// "All" first and restores a year kept by gvHolidays_RowDeleting.
    /// </summary>
    protected void BindYear()
    {
        #region generic catch        
        try
        #endregion
        {
            methodName = className + ".BindYear";
        #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion
            OrganisationHolidayBO organisationHolidayBO = new OrganisationHolidayBO();
                        dsHolidayView = organisationHolidayBO.GetOrganisationHolidays(strCompany_ID);
            List<string> yearlist = new List<string>();
            for (int Count = 0; Count < dsHolidayView.Tables[0].Rows.Count; Count++)
            {
                // The year comes from HolidayDate as stored, without the local-time conversion
                // BindGrid applies.
                string year = Convert.ToDateTime(dsHolidayView.Tables[0].Rows[Count]["HolidayDate"].ToString()).Year.ToString();
                if (!yearlist.Contains(year))
                {
                    yearlist.Add(year);
                }
            }
            // The years are sorted as strings, which for four-digit years gives the same order as
            // numbers.
            yearlist.Sort();
            ddlYear.DataSource = yearlist;
            ddlYear.DataBind();
            // "All" carries value "0", the value BindGrid and ListofServiceCenter treat as no year
            // filter.
            ddlYear.Items.Insert(0, new ListItem(GetGlobalResourceObject("_Default", "_All_") as string, "0"));
            // If SelectedYear holds a year missing from the list, setting SelectedValue throws
            // ArgumentOutOfRangeException, which the catch logs and rethrows.
            if (ViewState["SelectedYear"] != null)
            {
                ddlYear.SelectedValue = ViewState["SelectedYear"].ToString();
            }
            else
                ddlYear.SelectedIndex = 0;
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);
            }
            throw;
            //End
        }
        #endregion
    }

    protected void ClearCheckboxes()
    {
        #region generic catch
        try
        #endregion
        {
            methodName = className + ".ClearCheckboxes";
        #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            for (int counter = 0; counter < chkServiceCenter.Items.Count; counter++)
            {
                // Every item, Select All included, ends up unchecked; enabled states set by
                // gvHolidays_RowEditing are left as they are.
                if (chkServiceCenter.Items[counter].Selected)
                {
                    chkServiceCenter.Items[counter].Selected = false;
                }
            }
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                            Convert.ToString(currentUser),
                            methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                    Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }

    /// <summary>
    /// Inserts or updates one holiday from the form, depending on Session["HolidayID"]. On success
    /// it rebuilds the year list, checkbox list and grid and returns the page to grid view. On a
    /// duplicate it only shows a message.
    /// </summary>
    protected void SaveHolidays()
    {
        #region generic catch
        try
        #endregion
        {
            methodName = className + ".SaveHolidays";
         #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            lblMessage.Text = string.Empty;
            int result = 0;
            OrganisationHolidayBO organisationHolidayBO = new OrganisationHolidayBO();
            string Name = txtHolidayName.Text;
            string holidayDate = txtHolidayDate.Text;
            // Parsed with Format and the current culture; text in any other layout throws
            // FormatException, which is logged and rethrown.
            DateTime date = DateTime.ParseExact(holidayDate, Format, null);
            // A null HolidayID converts to 0, which means insert.
            int holiday_ID = Convert.ToInt32(Session["HolidayID"]);
            // Starts at 1 to skip Select All. Selected values are joined with commas, e.g. items
            // with values 3 and 5 give "3,5", the same layout ListofServiceCenter splits. The
            // field starts empty on each new page instance.
            for (int counter = 1; counter < chkServiceCenter.Items.Count; counter++)
            {
                if (chkServiceCenter.Items[counter].Selected)
                {
                    strServiceCenter = strServiceCenter + chkServiceCenter.Items[counter].Value + ",";
                }
            }
            strServiceCenter = strServiceCenter.TrimEnd(',');
            #region generic catch
            try
            #endregion
            {
                #region Batabase performance removed commit insert
                if (holiday_ID == 0)
                {
                    // The date is stored as universal time. A result of 1 means the row was
                    // written; any other value shows the "holiday exists" message and returns,
                    // leaving the form and HolidayID in place for correction.
                    result = organisationHolidayBO.Insert(strCompany_ID, Name, UserTimeZone.ToUniversalTime(date), strServiceCenter);

                    if (result == 1)
                    {
                        lblMessage.Text = GetGlobalResourceObject("_Default", "_HolidayInsertedSuccessfully_") as string;
                    }
                    else
                    {
                        #region server side validation
                        lblMessage.Text = GetGlobalResourceObject("_Default", "_HolidayExists_") as string;
                        return;
                        #endregion
                    }
                }
                #endregion
                #region batabase performance

                else
                {
                    // Same rule as the insert: 1 is success, anything else keeps the form open
                    // with the "holiday exists" message.
                    int updateresult = organisationHolidayBO.Update(strCompany_ID, holiday_ID, txtHolidayName.Text, UserTimeZone.ToUniversalTime(date), strServiceCenter);
                    if (updateresult == 1)
                    {
                        lblMessage.Text = GetGlobalResourceObject("_Default", "_HolidayUpdatedSuccessfully_") as string;
                    }
                    else
                    {
                        #region server side validation
                        lblMessage.Text = GetGlobalResourceObject("_Default", "_HolidayExists_") as string;
                        return;
                        #endregion
                    }
                }
            #endregion
                // BindYear runs first so a new year appears and the selection is reset.
                // GetServiceCenters then reads that selection through ListofServiceCenter, and
                // BindGrid filters by it.
                BindYear();
                ViewState["AddUser"] = false;
                ViewState["EditUser"] = false;
                // SaveUser forces GetServiceCenters to recompute the holiday-derived list, so
                // centers used only by the new or changed holiday are offered.
                ViewState["SaveUser"] = true;
                GetServiceCenters();
                BindGrid();
                Session["HolidayID"] = null;
                txtHolidayName.Text = string.Empty;
                txtHolidayDate.Text = string.Empty;
                trAddHolidays.Visible = false;
                trAdd.Visible = true;
                trGrid.Visible = true;
                trButtons.Visible = false;
                ClearCheckboxes();
            }
            #region generic catch
            catch (Exception ex)
            {
                //logging Start
                if (LogUtility.EnableExceptionLog == true)
                {

                    if (methodInput == string.Empty)
                    {
                        methodInput = "Parameters - " + "Username:" + currentUser +
                            Environment.NewLine;
                    }
                    string exceptionDetails = LogUtility.GetSerializedData(ex);
                    LogUtility.AddLogDetails(
                               Convert.ToString(currentUser),
                               methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                      Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

                }
                throw;
                //End
            }
            finally
            {
                // Runs on the early returns above as well as on success and failure.
                organisationHolidayBO = null;
            }
            #endregion
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                           Convert.ToString(currentUser),
                           methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                  Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }

    /// <summary>
    /// Sets localized text on the labels, buttons and validator messages from the _Default
    /// resources, then emits the client date names through SetJavascriptMessages.
    /// </summary>
    private void ApplyCultureSpecificNames()
    {
        string methodName = className + ".ApplyCultureSpecificNames";
        #region generic catch
        try
        #endregion
        {
            #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            lblyear.Text = GetGlobalResourceObject("_Default", "_Year_") as string;
            btnAddTop.Text = GetGlobalResourceObject("_Default", "_Add_") as string;
            lblHeader.Text = GetGlobalResourceObject("_Default", "_OrganisationHoliday_") as string;
            btnSaveHoliday.Text = GetGlobalResourceObject("_Default", "_Save_") as string;
            btnSaveAndAddTop.Text = GetGlobalResourceObject("_Default", "_SaveAndAdd_") as string;
            btnCancel.Text = GetGlobalResourceObject("_Default", "_Cancel_") as string;
            lblHoliday_Name.Text = GetGlobalResourceObject("_Default", "_HolidayName_") as string;
            rfvHolidayName.ErrorMessage = GetGlobalResourceObject("_Default", "_HolidayNameMandatory_") as string;
            lblHoliday_Date.Text = GetGlobalResourceObject("_Default", "_HolidayDate_") as string;
            rfvHolidayDate.ErrorMessage = GetGlobalResourceObject("_Default", "_HolidayDateMandatory_") as string;
            lblServiceCenter.Text = GetGlobalResourceObject("_Default", "_ServiceCenter_") as string;
            // Single quotes are escaped and each space is replaced by the text "&nbsp".
            lblServiceCenter.Text = lblServiceCenter.Text.Replace("'", "\\'").Replace(" ", "&nbsp");

            SetJavascriptMessages();
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                            Convert.ToString(currentUser),
                            methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                    Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }

    /// <summary>
    /// Emits one script block that sets the global client variables culture, daySun–daySat and
    /// monJan–monDec from GetCulture and the _Default resources. The values are inserted into
    /// single-quoted literals as they are.
    /// </summary>
    public void SetJavascriptMessages()
    {
        #region generic catch
        try
        #endregion
        {
            methodName = className + ".SetJavascriptMessages";
        #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            string strVariableName, strVariableValue;

            // Each pair is appended as name='value';, e.g. daySun='' followed by the localized
            // Sunday name between the quotes.
            StringBuilder ScriptBlock = new StringBuilder();
            // Culture need to pass to client Scrip
            strVariableName = "culture";
            strVariableValue = GetCulture();
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");


            strVariableName = "daySun";
            strVariableValue = GetGlobalResourceObject("_Default", "_Sunday_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "dayMon";
            strVariableValue = GetGlobalResourceObject("_Default", "_Monday_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "dayTue";
            strVariableValue = GetGlobalResourceObject("_Default", "_Tuesday_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "dayWed";
            strVariableValue = GetGlobalResourceObject("_Default", "_Wednesday_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "dayThu";
            strVariableValue = GetGlobalResourceObject("_Default", "_Thursday_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "dayFri";
            strVariableValue = GetGlobalResourceObject("_Default", "_Friday_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "daySat";
            strVariableValue = GetGlobalResourceObject("_Default", "_Saturday_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monJan";
            strVariableValue = GetGlobalResourceObject("_Default", "_January_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monFeb";
            strVariableValue = GetGlobalResourceObject("_Default", "_February_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monMar";
            strVariableValue = GetGlobalResourceObject("_Default", "_March_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monApr";
            strVariableValue = GetGlobalResourceObject("_Default", "_April_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monMay";
            strVariableValue = GetGlobalResourceObject("_Default", "_May_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monJun";
            strVariableValue = GetGlobalResourceObject("_Default", "_June_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monJul";
            strVariableValue = GetGlobalResourceObject("_Default", "_July_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monAug";
            strVariableValue = GetGlobalResourceObject("_Default", "_August_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monSep";
            strVariableValue = GetGlobalResourceObject("_Default", "_September_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monOct";
            strVariableValue = GetGlobalResourceObject("_Default", "_October_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monNov";
            strVariableValue = GetGlobalResourceObject("_Default", "_November_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");

            strVariableName = "monDec";
            strVariableValue = GetGlobalResourceObject("_Default", "_December_") as string;
            ScriptBlock.Append(strVariableName + "='" + strVariableValue + "';");


            // The script tags are added by hand because the call omits the addScriptTags flag.
            // Registering under the page type and key "InitVar" means a second call in the same
            // request adds nothing.
            Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "InitVar", "<script>" + ScriptBlock.ToString() + ";</script>");
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                            Convert.ToString(currentUser),
                            methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                    Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }

    /// <summary>
    /// Applies the "organizationholiday" entry of the user's access rights: New controls the Add
    /// button, Edit grid column 3 and Delete grid column 4.
    /// </summary>
    private void CheckAccessRights()
    {
        #region generic catch
        try
        #endregion
        {
            methodName = className + ".CheckAccessRights";
        #region logging for get current user
            currentUser = Convert.ToString(Session["CURRENT_USER"]);
            //logging Start
            bool isLoggingEnabled_User = LogUtility.EnableLog && LogUtility.GetUserForTraceLog(currentUser, LoggingConstants.CALL_FROM_AD);

            if (isLoggingEnabled_User)
            {
                methodInput = "Parameters - Username: " + currentUser + Environment.NewLine;
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_START, source, methodInput, "", "", "", "");
            }
            //End
            #endregion

            AccessRightsEntity[] arrAccessRights = AccessRightsForCurrentUser();
            // The rights come from the base page. A null array leaves the visibility set earlier
            // unchanged; when several entries match, the last one wins.
            if (arrAccessRights != null)
            {
                foreach (AccessRightsEntity entity in arrAccessRights)
                {
                    // The menu key must match exactly, including case.
                    if (entity.Menu == "organizationholiday")
                    {
                        if (entity.New)
                            btnAddTop.Visible = true;
                        else
                            btnAddTop.Visible = false;

                        if (entity.Edit)
                        {
                            // Column visibility changes only when the grid has rows; with an empty
                            // grid, the columns keep their earlier state.
                            if (gvHolidays != null && gvHolidays.Rows.Count > 0)
                                gvHolidays.Columns[3].Visible = true;
                        }
                        else
                        {
                            if (gvHolidays != null && gvHolidays.Rows.Count > 0)
                                gvHolidays.Columns[3].Visible = false;
                        }

                        if (entity.Delete)
                        {
                            if (gvHolidays != null && gvHolidays.Rows.Count > 0)
                                gvHolidays.Columns[4].Visible = true;
                        }
                        else
                        {
                            if (gvHolidays != null && gvHolidays.Rows.Count > 0)
                                gvHolidays.Columns[4].Visible = false;
                        }
                    }
                }
            }
            #region logging Method end
            if (isLoggingEnabled_User)
            {
                LogUtility.AddLogDetails(Convert.ToString(currentUser), methodName, LoggingConstants.MSG_METHOD_END, source, "", "", "", "", "");
            }
            #endregion
        }
        #region generic catch
        catch (Exception ex)
        {
            //logging Start
            if (LogUtility.EnableExceptionLog == true)
            {

                if (methodInput == string.Empty)
                {
                    methodInput = "Parameters - " + "Username:" + currentUser +
                        Environment.NewLine;

                }
                string exceptionDetails = LogUtility.GetSerializedData(ex);
                LogUtility.AddLogDetails(
                            Convert.ToString(currentUser),
                            methodName, LoggingConstants.MSG_METHOD_EXCEPTION, source, methodInput, "",
                                    Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), exceptionDetails);

            }
            throw;
            //End
        }
        #endregion
    }

    /// <summary>
    /// Static page method callable from client script; it logs a browser script error as an
    /// exception entry. Nothing is written when exception logging is off.
    /// </summary>
    [WebMethod]
    public static void GetJavascriptError(string message, string source, string lineno, string colno)
    {
        //logging Start
        if (LogUtility.EnableExceptionLog == true)
        {
           
            // The client-supplied source is logged as the method name, and the line and column go
            // into the stack-trace field.
            string methodName = source;
            // HttpContext.Current is checked because a static method has no page instance; without
            // a context the username is logged as empty.
            string currentUser = HttpContext.Current != null ? Convert.ToString(HttpContext.Current.Session["CURRENT_USER"]) : string.Empty;

            string methodInput = "Parameters - " + "Username:" + currentUser +
                Environment.NewLine;

            string exceptionDetails = string.Empty;
            LogUtility.AddLogDetails(
                      Convert.ToString(currentUser),
                      methodName, LoggingConstants.MSG_METHOD_EXCEPTION, LoggingConstants.SOURCE_JAVASCRIPT, methodInput, "",
                             message, "lineno: " + lineno + " colno: " + colno, exceptionDetails);
        }
        //End
    }
}
