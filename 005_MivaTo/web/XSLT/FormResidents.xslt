<?xml version="1.0" encoding="utf-8"?>
<!-- ResidentIndex.xml to /Residents/Resident as Residents.xslt does, after an "All residents" item
     with an empty @id and @unit, which the unit filter keeps for every unit. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:ri="http://interfaces.zenleza.com/TalveVia/ResidentIndex.xsd">
  <xsl:template match="/">
    <Residents>
      <Resident id="" residentName="All residents" unit="" />
      <xsl:for-each select="ri:ResidentIndex/ri:ResidentIndexItem">
        <xsl:sort select="@lastName" />
        <xsl:sort select="@firstName" />
        <Resident id="{@id}" residentName="{concat(@lastName, ', ', @firstName)}" unit="{@unit}" />
      </xsl:for-each>
    </Residents>
  </xsl:template>
</xsl:stylesheet>
