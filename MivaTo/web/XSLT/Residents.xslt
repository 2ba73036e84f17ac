<?xml version="1.0" encoding="utf-8"?>
<!-- ResidentIndex.xml to /Residents/Resident with @id, @residentName ("Last, First") and @unit. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:ri="http://interfaces.zenleza.com/TalveVia/ResidentIndex.xsd">
  <xsl:template match="/">
    <Residents>
      <xsl:apply-templates select="ri:ResidentIndex" />
    </Residents>
  </xsl:template>
  <xsl:template match="ri:ResidentIndex">
    <xsl:for-each select="ri:ResidentIndexItem">
      <xsl:sort select="@lastName" />
      <xsl:sort select="@firstName" />
      <Resident id="{@id}" residentName="{concat(@lastName, ', ', @firstName)}" unit="{@unit}" />
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
