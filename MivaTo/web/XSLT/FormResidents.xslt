<?xml version="1.0" encoding="utf-8"?>
<!-- Residents.xslt's /Residents/Resident after an "All residents" item with an empty @id and
     @unit, which the unit filter keeps for every unit. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:ri="http://interfaces.zenleza.com/TalveVia/ResidentIndex.xsd">
  <xsl:import href="Residents.xslt" />
  <xsl:template match="/">
    <Residents>
      <Resident id="" residentName="All residents" unit="" />
      <xsl:apply-templates select="ri:ResidentIndex" />
    </Residents>
  </xsl:template>
</xsl:stylesheet>
