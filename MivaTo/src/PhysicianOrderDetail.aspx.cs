/*
 * Shows one physician order in a DetailsView and picks which rows are visible by order type.
 * OnLoad first chooses a visibility object from the OrderType request parameter and applies it,
 * then binds OrderData to the resident and narrows it to the requested OrderID. The visibility
 * objects share an abstract base whose boolean properties are named after BoundField data fields,
 * and ApplyUIVisibility matches the two by name through reflection.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MivaTo.Enums;
using System.Reflection;

namespace MivaTo
{
    public partial class PhysicianOrderDetail : ResidentRelatedPage
    {
        #region Event Handlers
        /// <summary>
        /// ConfigureUI runs before the data source is set and filtered, so field visibility is
        /// decided from the request alone and does not depend on the order data.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ConfigureUI();

            XmlDataSourceHelper.SetDataSource(
                OrderData,
                ResidentID,
                MivaTo.Enums.DataType.PhysicianOrders);

            XmlDataSourceHelper.FilterPhysicianOrdersByOrderID(
                OrderData,
                Request.Params["OrderID"]);
        }

        protected override UserPermission PermissionRequired
        {
            get { return UserPermission.CanViewOrders; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the raw Description request parameter, or null when the request has none.
        /// </summary>
        protected string GetDescription()
        {
            return Request.Params["Description"];
        }
 
        /// <summary>
        /// The match is exact and case-sensitive. Example: "Rehabilitation" selects
        /// RehabUIVisibleState, while "rehabilitation" or a missing parameter falls through to
        /// OtherOrderUIVisibleState.
        /// </summary>
        private void ConfigureUI()
        {
            string orderType = Request.Params["OrderType"];
            UIVisibleState visibleState;

            if (orderType == "Medication")
            {
                visibleState = new MedicationUIVisibleState();
            }
            else if (orderType == "Rehabilitation Clarification")
            {
                visibleState = new RehabClarificationUIVisibleState();
            }
            else if (orderType == "Rehabilitation")
            {
                visibleState = new RehabUIVisibleState();
            }
            else
            {
                visibleState = new OtherOrderUIVisibleState();
            }

            ApplyUIVisibility(visibleState);
        }

        /// <summary>
        /// Fifteen properties are fixed to true for every order type. The nineteen abstract ones
        /// are what each subclass decides. A property name only has an effect when a BoundField in
        /// dvOrderData has the same DataField, ignoring case; a property with no matching field is
        /// skipped.
        /// </summary>
        private abstract class UIVisibleState
        {
            public bool OrderType { get { return true; } }
            public bool Status { get { return true; } }
            public bool Designation { get { return true; } }
            public bool Order { get { return true; } }
            public bool Diagnosis { get { return true; } }
            public bool ClinicalFindings { get { return true; } }
            public bool Physician { get { return true; } }
            public bool RequestType { get { return true; } }
            public bool Pending { get { return true; } }
            public bool ReconcileStatus { get { return true; } }
            public bool HeldBy { get { return true; } }
            public bool HoldAuthorizationDateTime { get { return true; } }
            public bool HoldStartDateTime { get { return true; } }
            public bool HoldEndDateTime { get { return true; } }
            public bool HoldReason { get { return true; } }
            public abstract bool Precautions { get; }
            public abstract bool Disposition { get; }
            public abstract bool RehabType { get; }
            public abstract bool OnsetDate { get; }
            public abstract bool TreatmentStart { get; }
            public abstract bool TreatmentEnd { get; }
            public abstract bool Intensity { get; }
            public abstract bool TreatmentDx { get; }
            public abstract bool Procedures { get; }
            public abstract bool GenericAllowed { get; }
            public abstract bool Dispensed { get; }
            public abstract bool Sig { get; }
            public abstract bool Schedule { get; }
            public abstract bool StartDate { get; }
            public abstract bool Monitor { get; }
            public abstract bool Protocol { get; }
            public abstract bool DAW { get; }
            public abstract bool DURSeverity { get; }
            public abstract bool DosageTaken { get; }
        }

        /// <summary>
        /// Medication orders show the drug fields (DAW, Dispensed, GenericAllowed, Sig, Schedule,
        /// StartDate, Monitor, Protocol, DURSeverity) and hide every rehabilitation field.
        /// DosageTaken is false here and in each of the other three subclasses.
        /// </summary>
        private class MedicationUIVisibleState : UIVisibleState
        {
            public override bool DAW { get { return true; } }
            public override bool Dispensed { get { return true; } }
            public override bool Disposition { get { return false; } }
            public override bool DosageTaken { get { return false; } }
            public override bool GenericAllowed { get { return true; } }
            public override bool Intensity { get { return false; } }
            public override bool Monitor { get { return true; } }
            public override bool OnsetDate { get { return false; } }
            public override bool Precautions { get { return false; } }
            public override bool Procedures { get { return false; } }
            public override bool Protocol { get { return true; } }
            public override bool RehabType { get { return false; } }
            public override bool Schedule { get { return true; } }
            public override bool Sig { get { return true; } }
            public override bool StartDate { get { return true; } }
            public override bool TreatmentDx { get { return false; } }
            public override bool TreatmentEnd { get { return false; } }
            public override bool TreatmentStart { get { return false; } }
            public override bool DURSeverity { get { return true; } }
        }

        /// <summary>
        /// Rehabilitation clarifications show the treatment fields (RehabType, OnsetDate,
        /// TreatmentStart, TreatmentEnd, Intensity, TreatmentDx, Procedures) plus Disposition, and
        /// hide the medication fields.
        /// </summary>
        private class RehabClarificationUIVisibleState : UIVisibleState
        {
            public override bool DAW { get { return false; } }
            public override bool Dispensed { get { return false; } }
            public override bool Disposition { get { return true; } }
            public override bool DosageTaken { get { return false; } }
            public override bool GenericAllowed { get { return false; } }
            public override bool Intensity { get { return true; } }
            public override bool Monitor { get { return false; } }
            public override bool OnsetDate { get { return true; } }
            public override bool Precautions { get { return false; } }
            public override bool Procedures { get { return true; } }
            public override bool Protocol { get { return false; } }
            public override bool RehabType { get { return true; } }
            public override bool Schedule { get { return false; } }
            public override bool Sig { get { return false; } }
            public override bool StartDate { get { return false; } }
            public override bool TreatmentDx { get { return true; } }
            public override bool TreatmentEnd { get { return true; } }
            public override bool TreatmentStart { get { return true; } }
            public override bool DURSeverity { get { return false; } }
        }

        /// <summary>
        /// Among the type-specific fields, plain rehabilitation orders show only Precautions; the
        /// fifteen shared fields stay visible.
        /// </summary>
        private class RehabUIVisibleState : UIVisibleState
        {
            public override bool DAW { get { return false; } }
            public override bool Dispensed { get { return false; } }
            public override bool Disposition { get { return false; } }
            public override bool DosageTaken { get { return false; } }
            public override bool GenericAllowed { get { return false; } }
            public override bool Intensity { get { return false; } }
            public override bool Monitor { get { return false; } }
            public override bool OnsetDate { get { return false; } }
            public override bool Precautions { get { return true; } }
            public override bool Procedures { get { return false; } }
            public override bool Protocol { get { return false; } }
            public override bool RehabType { get { return false; } }
            public override bool Schedule { get { return false; } }
            public override bool Sig { get { return false; } }
            public override bool StartDate { get { return false; } }
            public override bool TreatmentDx { get { return false; } }
            public override bool TreatmentEnd { get { return false; } }
            public override bool TreatmentStart { get { return false; } }
            public override bool DURSeverity { get { return false; } }
        }

        /// <summary>
        /// The fallback for any unrecognised type shows Monitor, Protocol, Schedule and StartDate
        /// and hides the rest of the type-specific fields.
        /// </summary>
        private class OtherOrderUIVisibleState : UIVisibleState
        {
            public override bool DAW { get { return false; } }
            public override bool Dispensed { get { return false; } }
            public override bool Disposition { get { return false; } }
            public override bool DosageTaken { get { return false; } }
            public override bool DURSeverity { get { return false; } }
            public override bool GenericAllowed { get { return false; } }
            public override bool Intensity { get { return false; } }
            public override bool Monitor { get { return true; } }
            public override bool OnsetDate { get { return false; } }
            public override bool Precautions { get { return false; } }
            public override bool Procedures { get { return false; } }
            public override bool Protocol { get { return true; } }
            public override bool RehabType { get { return false; } }
            public override bool Schedule { get { return true; } }
            public override bool Sig { get { return false; } }
            public override bool StartDate { get { return true; } }
            public override bool TreatmentDx { get { return false; } }
            public override bool TreatmentEnd { get { return false; } }
            public override bool TreatmentStart { get { return false; } }
        }

        /// <summary>
        /// GetProperties on the runtime type returns public properties, including the inherited
        /// fixed ones, so all 34 are checked against the fields. Each property scans the fields in
        /// order. Every field is expected to be a BoundField: any other kind makes the as-cast
        /// null, and reading DataField then throws. Example: with RehabUIVisibleState, a field
        /// bound to "precautions" becomes visible and one bound to "sig" is hidden.
        /// </summary>
        private void ApplyUIVisibility(UIVisibleState visibleState)
        {
            PropertyInfo[] propertyInfoArray = visibleState.GetType().GetProperties();
            // The DetailsView is looked up inside the form, so this needs the form's control tree
            // to be built before it runs.
            DetailsView dvOrderData = (DetailsView)frmOrderData.FindControl("dvOrderData");

            foreach (PropertyInfo propertyInfo in propertyInfoArray)
            {
                for (int i = 0; i < dvOrderData.Fields.Count; i++)
                {
                    if ((dvOrderData.Fields[i] as BoundField).DataField.ToLower() == propertyInfo.Name.ToLower())
                    {
                        // http://stackoverflow.com/questions/95910/why-is-using-reflection-to-set-a-property-in-c-sharp-so-slow
                        // http://stackoverflow.com/questions/3442852/set-value-for-propertyinfo-against-class-object
                        dvOrderData.Fields[i].Visible = (bool)propertyInfo.GetValue(visibleState, null);
                        // Only the first field with a matching DataField is set. A second field
                        // bound to the same data keeps its markup visibility.
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
