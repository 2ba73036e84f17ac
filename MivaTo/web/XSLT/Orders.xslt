<?xml version="1.0" encoding="utf-8"?>
<!-- Orders.xml to //Orders/Order (every kind, @type Medication, Rehabilitation, Rehabilitation
     Clarification or the order's own type, @originatingOrderID) and //DURAlerts/DURAlert. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:o="http://interfaces.zenleza.com/TalveVia/Orders.xsd">
  <xsl:template match="/">
    <PhysicianOrders>
      <Orders>
        <xsl:apply-templates select="o:Orders/*" />
      </Orders>
      <DURAlerts>
        <xsl:for-each select="o:Orders/o:Medication/o:DURAlert">
          <DURAlert medicationID="{../@id}" medication="{../@description}" sig="{../@sig}" severity="{@severity}"
              alertType="{@alertType}" message="{@message}" />
        </xsl:for-each>
      </DURAlerts>
    </PhysicianOrders>
  </xsl:template>
  <xsl:template match="o:*">
    <Order originatingOrderID="{@id}" id="{@id}" residentID="{@residentID}" description="{@description}"
        orderType="{@orderType}" designation="{@designation}" schedule="{@schedule}"
        startDate="{@startDate}" monitor="{@monitor}" protocol="{@protocol}" status="{@status}"
        order="{@order}" diagnosis="{@diagnosis}" clinicalFindings="{@clinicalFindings}"
        physician="{@physician}" requestType="{@requestType}" pending="{@pending}"
        reconcileStatus="{@reconcileStatus}" heldBy="{@heldBy}"
        holdAuthorizationDateTime="{@holdAuthorizationDateTime}" holdStartDateTime="{@holdStartDateTime}"
        holdEndDateTime="{@holdEndDateTime}" holdReason="{@holdReason}" sig="{@sig}" daw="{@daw}"
        dispensed="{@dispensed}" genericAllowed="{@genericAllowed}" dosageTaken="{@dosageTaken}"
        durSeverity="{@durSeverity}" alert="{@alert}" precautions="{@precautions}"
        rehabType="{@rehabType}" onsetDate="{@onsetDate}" treatmentStart="{@treatmentStart}"
        treatmentEnd="{@treatmentEnd}" intensity="{@intensity}" treatmentDx="{@treatmentDx}"
        procedures="{@procedures}" disposition="{@disposition}">
      <xsl:attribute name="type">
        <xsl:choose>
          <xsl:when test="self::o:Medication">Medication</xsl:when>
          <xsl:when test="self::o:Rehab">Rehabilitation</xsl:when>
          <xsl:when test="self::o:RehabClarification">Rehabilitation Clarification</xsl:when>
          <xsl:otherwise><xsl:value-of select="@orderType" /></xsl:otherwise>
        </xsl:choose>
      </xsl:attribute>
    </Order>
  </xsl:template>
</xsl:stylesheet>
