<?xml version="1.0" encoding="utf-8"?>
<!-- AdminRecord.xml to //AdministrationRecords/AdministrationRecord. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:a="http://interfaces.zenleza.com/TalveVia/AdministrationRecords.xsd">
  <xsl:template match="/">
    <AdministrationRecords>
      <xsl:for-each select="a:AdministrationRecords/a:AdministrationRecord">
        <AdministrationRecord id="{@id}" originatingOrderID="{@originatingOrderID}" administrationStatus="{@administrationStatus}"
            type="{@type}" windowStartOn="{@windowStartOn}" windowEndOn="{@windowEndOn}" date="{@date}"
            correctedAdminHxID="{@correctedAdminHxID}" />
      </xsl:for-each>
    </AdministrationRecords>
  </xsl:template>
</xsl:stylesheet>
