<?xml version="1.0" encoding="utf-8"?>
<!-- Demos.xml to /Residents/Resident with @residentID, @residentName and the demographics. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:r="http://interfaces.zenleza.com/TalveVia/Resident.xsd">
  <xsl:template match="/">
    <Residents>
      <xsl:for-each select="r:Resident">
        <Resident residentID="{@id}" residentName="{concat(@lastName, ', ', @firstName)}" firstName="{@firstName}"
            lastName="{@lastName}" dateOfBirth="{@dateOfBirth}" gender="{@gender}" unit="{@unit}" />
      </xsl:for-each>
    </Residents>
  </xsl:template>
</xsl:stylesheet>
