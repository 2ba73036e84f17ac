<?xml version="1.0" encoding="utf-8"?>
<!-- RehabTreatmentRecords.xml to //RehabTreatments/RehabTreatment. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:r="http://interfaces.zenleza.com/TalveVia/RehabTreatmentRecords.xsd">
  <xsl:template match="/">
    <RehabTreatments>
      <xsl:for-each select="r:RehabTreatmentRecords/r:RehabTreatmentRecord">
        <RehabTreatment id="{@id}" rehabOrderID="{@rehabOrderID}" treatment="{@treatment}" session="{@session}"
            date="{@date}" therapist="{@therapist}" treatmentOn="{@treatmentOn}" discipline="{@discipline}"
            procedure="{@procedure}" modifiers="{@modifiers}" enteredOn="{@enteredOn}" minutes="{@minutes}"
            reason="{@reason}" comments="{@comments}" />
      </xsl:for-each>
    </RehabTreatments>
  </xsl:template>
</xsl:stylesheet>
