/*
 * Names the kinds of XML data the helper maps to files.
 */
namespace MivaTo.Enums {
    public enum DataType { 
        AdminHistory,
        Demographics,
        NursingInstructions,
        PhysicianOrders,
        UnitList,
        ResidentIndex,
        RehabTreatmentHistory
    }
}
